using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Branetec.Modeling.GenDocCLI.ProjectX;

namespace Branetec.Modeling.GenDocCLI
{
  /// <summary>
  /// Delphi compiler externs for 32-bit
  /// </summary>
  class Externs32
  {
    public const string Arch = "32";
    public const string CompilerDll = "dcc32250.dll";

    [DllImport(CompilerDll, EntryPoint = "DccInitialize", CallingConvention = CallingConvention.StdCall)]
    static extern public void DccInitialize(ref Callbacks callbacks);

    [DllImport(CompilerDll, EntryPoint = "CompilerInit0", CallingConvention = CallingConvention.StdCall)]
    static extern public void CompilerInit0();

    [DllImport(CompilerDll, EntryPoint = "AddVirtualFile", CallingConvention = CallingConvention.StdCall)]
    static extern public IntPtr AddVirtualFile([MarshalAs(UnmanagedType.LPStr)] string FileName, int handle, int ideAllocated);

    [DllImport(CompilerDll, EntryPoint = "ClearUnitCache", CallingConvention = CallingConvention.StdCall)]
    static extern public IntPtr ClearUnitCache();

    [DllImport(CompilerDll, EntryPoint = "ClearPackageCache", CallingConvention = CallingConvention.StdCall)]
    static extern public IntPtr ClearPackageCache();
  }

  /// <summary>
  /// Delphi compiler externs for 64-bit
  /// </summary>
  class Externs64
  {
    public const string Arch = "64";
    public const string CompilerDll = "dcc64250.dll";

    [DllImport(CompilerDll, ExactSpelling = true, EntryPoint = "DccInitialize", CallingConvention = CallingConvention.StdCall)]
    static extern public void DccInitialize(ref Callbacks callbacks);

    [DllImport(CompilerDll, ExactSpelling = true, EntryPoint = "CompilerInit0", CallingConvention = CallingConvention.StdCall)]
    static extern public void CompilerInit0();

    [DllImport(CompilerDll, ExactSpelling = true, EntryPoint = "AddVirtualFile", CallingConvention = CallingConvention.StdCall)]
    static extern public IntPtr AddVirtualFile([MarshalAs(UnmanagedType.LPStr)] string FileName, int handle, int ideAllocated);

    /// <summary>
    /// Clears compiler's unit cache for future autocompile.
    /// Exported by Delphi 2007 (v11.0) compiler and above
    /// </summary>
    /// <returns>0 for successful operation</returns>
    [DllImport(CompilerDll, ExactSpelling = true, EntryPoint = "ClearUnitCache", CallingConvention = CallingConvention.StdCall)]
    static public extern IntPtr ClearUnitCache();

    /// <summary>
    /// Clears compiler's package cache for future autocompile.
    /// Exported by Delphi 2007 (v11.0) compiler and above
    /// </summary>
    /// <returns>0 for successful operation</returns>
    [DllImport(CompilerDll, ExactSpelling = true, EntryPoint = "ClearPackageCache", CallingConvention = CallingConvention.StdCall)]
    static public extern IntPtr ClearPackageCache();

  };

  /// <summary>
  /// Wrapper for arch-dependent Delphi functions
  /// </summary>
  class Externs
  {
    static public void CompilerInit0()
    {
      if (XCompilerGlobals.is64bit)
        Externs64.CompilerInit0();
      else
        Externs32.CompilerInit0();
    }

    static public IntPtr ClearUnitCache()
    {
      return XCompilerGlobals.is64bit ? Externs64.ClearUnitCache() : Externs32.ClearUnitCache();
    }

    static public IntPtr ClearPackageCache()
    {
      return XCompilerGlobals.is64bit ? Externs64.ClearPackageCache() : Externs32.ClearPackageCache();
    }
  }

  /// <summary>
  /// Provides string constants representing versions of this VCL edition
  /// </summary>
  public abstract class CompilerVersion
  {
    public const string COMPILER_VERSION = "250";
  }
}

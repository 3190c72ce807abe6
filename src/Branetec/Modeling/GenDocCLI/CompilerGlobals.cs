using System;
using System.Collections.Generic;
using Borland.Delphi;
using Branetec.Modeling.GenDocCLI.ProjectX;

namespace Branetec.Modeling.GenDocCLI {
    class XCompilerGlobals : CompilerGlobals {
      private string unitDir;
      private string includeDir;
      private string defines;
      private string aliases;

      static internal bool is64bit = IntPtr.Size == 8;
      static public string Platform { get { return is64bit ? "Win64" : "Win32"; } }

      public XCompilerGlobals(CliOptions options, PlatformProjectX project) {
        defines = joinQuoted(options["D"], project.Defines);
        includeDir = joinQuoted(options["I"], project.Includes);
        unitDir = joinQuoted(options["U"], project.UnitSearchPath);

        if (unitDir == string.Empty || unitDir == null)
          unitDir = FolderGate.GetInstance().defaultUnitSearchPath();

        aliases = joinQuoted(project.UnitAliases, options["A"]);
      }

      internal string getUnitSearchPath() {
        return unitDir;
      }

      internal string getIncludePath() {
        return includeDir;
      }

      internal string getDefines() {
        return defines;
      }

      internal string getAliases() {
        return aliases;
      }


      /// <summary>
      /// Joins arrays of strings into semicolon separated
      /// list of quoted values, skipping empty strings
      /// </summary>
      /// <param name="first">list of semicolon separated values</param>
      /// <param name="second">array of values</param>
      /// <returns>formatted output</returns>
      private string joinQuoted(string[] first, string[] second) {
        List<string> lst = new List<string>(first.Length + second.Length);
        lst.AddRange(first);
        lst.AddRange(second);

        for (int i = 0; i < lst.Count;)
          if (lst[i].Length == 0) {
            lst.RemoveAt(i);
          } else {
            lst[i] = lst[i].IndexOf(' ') == -1 ? lst[i] : "\"" + lst[i] + "\"";
            i++;
          }

        return string.Join(";", lst.ToArray());
      }

      #region CompilerGlobals Members

      protected override void SetKibitzedSinceCompiled(string filename) {
        // Not implementing this causes phantom compile problems if the file is also open in the ide
        // Setting a value here causes the IDE to not run another full compile next time a build is invoked on this file
      }

      protected override void GetCompilerOptions(string filename, ref string options, ref int compState) {
        options = string.Empty;

        options = options + " -$O- -$W+ -$J+ --no-config -Q -Z -V -VN -$M16384,70000 -K5202FFFF";
        options = options + " -D" + defines;
        options = options + " -I" + includeDir;
        options = options + " -U" + unitDir;
        options = options + " -AWinTypes=Windows;WinProcs=Windows;DbiTypes=BDE;DbiProcs=BDE;DbiErrs=BDE;" + aliases;
      }

      protected override bool IsDebuggerRunning() {
        return false;
      }

      protected override bool IsBackgroundCompileActive() {
        return false;
      }

      protected override bool IsCodeInsightActive() {
        return false;
      }

      protected override void Lock() {
      }

      protected override void UnLock() {
      }

      protected override bool MainThreadRequest() {
        return false;
      }

      protected override void ShowFileInEditor(string SFileName, int LineNum, bool AddHistory) {
        // Not implemented, this is the place where IDE pooled active editor(s)
      }

      #endregion

  }
}

using System;
using System.Diagnostics;
using System.IO;

namespace GenDocCLI.Tests
{
    /// <summary>Starts out/bin/GenDocCLI.exe under Mono as the README says, in a folder of its own.</summary>
    class Program
    {
        public static readonly string Exe = find(AppDomain.CurrentDomain.BaseDirectory);

        public int Status;
        public string Out, Err;

        static string find(string dir)
        {
            string exe = Path.Combine(dir, "out", "bin", "GenDocCLI.exe");
            // Walks up from the test's base folder to the first ancestor holding out/bin. The
            // trailing slash is trimmed so the parent is taken, not the same folder again. If no
            // ancestor matches, the walk throws once it passes the root.
            return File.Exists(exe) ? exe : find(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        public static string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gendoc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Program Run(string workDir, params string[] args)
        {
            return RunExe(Exe, workDir, args);
        }

        public static Program RunExe(string exe, string workDir, params string[] args)
        {
            // Quoting keeps a path with spaces as one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            start.WorkingDirectory = workDir;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            // A fixed locale keeps output comparable across machines.
            start.EnvironmentVariables["LANG"] = "en_US.UTF-8";
            // Lets Mono resolve backslashes and case differences in paths, such as
            // Units\Shapes.pas in the project.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Points HOME at the work folder so per-user files stay inside the test's own folder.
            start.EnvironmentVariables["HOME"] = workDir;
            using (Process p = Process.Start(start))
            {
                // Stderr is drained in the background while stdout is read, so a child that fills
                // one pipe cannot block waiting for the other to be read.
                var err = p.StandardError.ReadToEndAsync();
                Program run = new Program { Out = p.StandardOutput.ReadToEnd() };
                p.WaitForExit();
                run.Err = err.Result;
                run.Status = p.ExitCode;
                return run;
            }
        }

        /// <summary>Writes a Delphi project: Demo.dpr, Units\Shapes.pas, Units\Animals.pas; Release adds the unit path "rtl".</summary>
        public static string WriteProject(string dir, string name = "Demo")
        {
            Directory.CreateDirectory(Path.Combine(dir, "Units"));
            File.WriteAllText(Path.Combine(dir, name + ".dproj"),
@"<Project xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup>
    <MainSource>" + name + @".dpr</MainSource>
    <Config Condition=""'$(Config)'==''"">Debug</Config>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Config)'=='Release'"">
    <DCC_UnitSearchPath>rtl;$(DCC_UnitSearchPath)</DCC_UnitSearchPath>
    <DCC_UnitAlias>WinTypes=Windows;$(DCC_UnitAlias)</DCC_UnitAlias>
  </PropertyGroup>
  <ItemGroup>
    <DelphiCompile Include=""$(MainSource)""/>
    <DCCReference Include=""Units\Shapes.pas""/>
    <DCCReference Include=""Units\Animals.pas""/>
  </ItemGroup>
  <Import Project=""$(BDS)\Bin\CodeGear.Delphi.Targets"" Condition=""Exists('$(BDS)\Bin\CodeGear.Delphi.Targets')""/>
</Project>");
            File.WriteAllText(Path.Combine(dir, name + ".dpr"), "program " + name + ";\nuses Shapes, Animals;\nbegin\nend.\n");
            File.WriteAllText(Path.Combine(dir, "Units", "Shapes.pas"),
@"unit Shapes;
interface
type
  { TShape = class(TBogus) stays a comment }
  TShape = class
    function Area: Double; virtual; abstract;
  end;
  TCircle = class(TShape)
    function Area: Double; override;
  end;
  TShapeClass = class of TShape;
implementation
end.
");
            // Animals.pas holds a forward declaration followed by the full one, and a sealed class
            // with an interface.
            File.WriteAllText(Path.Combine(dir, "Units", "Animals.pas"),
@"unit Animals;
interface
uses Classes;
type
  TAnimal = class;
  TAnimal = class(TPersistent)
  end;
  TDog = class sealed(TAnimal, IInterface)
  end;
implementation
end.
");
            return Path.Combine(dir, name + ".dproj");
        }
    }
}

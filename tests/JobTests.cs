using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace GenDocCLI.Tests
{
    /// <summary>Each job of the program, run as a user runs it.</summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own temporary folder. Dispose
        /// deletes it with everything written under it.
        /// </summary>
        readonly string dir = Program.TempFolder();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string read(params string[] path)
        {
            return File.ReadAllText(Path.Combine(dir, Path.Combine(path)));
        }

        [Fact]
        public void NoArgumentsPrintsBriefUsage()
        {
            Program run = Program.Run(dir);
            Assert.Equal(0, run.Status);
            Assert.Contains("Usage: GenDocCLI.exe [options] project.dproj", run.Out);
            // The brief usage leaves out the option list, which only -h or --help prints.
            Assert.DoesNotContain("--without-diagrams", run.Out);
        }

        [Fact]
        public void HelpListsEveryOption()
        {
            foreach (string help in new[] { "-h", "--help" })
            {
                Program run = Program.Run(dir, help, "Demo.dproj");
                Assert.Equal(0, run.Status);
                foreach (string option in new[] { "--help", "-o <folder>", "--build-config", "-D", "-I", "-U", "-A", "--without-diagrams", "--without-navigation", "--quiet", "-v" })
                    Assert.Contains(option, run.Out);
                // Short and long forms share one tab-indented line.
                Assert.Contains("\t-q, --quiet", run.Out);
            }
        }

        [Fact]
        public void UnknownOptionsAreReportedAndTheRunGoesOn()
        {
            Program.WriteProject(dir);
            Program run = Program.Run(dir, "--helpme", "-x", "Demo.dproj");
            Assert.Contains("Unknown argument: --helpme", run.Err);
            Assert.Contains("Unknown argument: -x", run.Err);
            // Unknown arguments are only reported. The run still succeeds and writes to the
            // default out/doc beside the project.
            Assert.Equal(0, run.Status);
            Assert.True(File.Exists(Path.Combine(dir, "out", "doc", "index.html")));
        }

        [Fact]
        public void OptionsWithoutProjectAreASyntaxError()
        {
            Program run = Program.Run(dir, "-q", "-o", "doc");
            Assert.Equal(1, run.Status);
            Assert.Contains("No project file given", run.Err);
        }

        [Fact]
        public void ProjectsThatCannotBeLoadedFail()
        {
            File.WriteAllText(Path.Combine(dir, "notes.dproj"), "not a project");
            // The C++ variant inserts a ProjectType element just before MainSource. The .cbproj
            // copy has an empty ProjectType, yet it still expects the C++Builder message, so the
            // extension alone must trigger it.
            string cpp = File.ReadAllText(Program.WriteProject(dir)).Replace("<MainSource>", "<ProjectType>CppConsoleApplication</ProjectType><MainSource>");
            File.WriteAllText(Path.Combine(dir, "Cpp.dproj"), cpp);
            File.WriteAllText(Path.Combine(dir, "Cpp.cbproj"), cpp.Replace("CppConsoleApplication", ""));
            foreach (string project in new[] { "Missing.dproj", "notes.dproj", "Cpp.dproj", "Cpp.cbproj" })
            {
                Program run = Program.Run(dir, project);
                Assert.Equal(1, run.Status);
                // Whatever else is printed, the last error line names the project exactly as
                // given.
                Assert.EndsWith("Could not load project " + project, run.Err.Trim());
                Assert.Equal(project.StartsWith("Cpp"), run.Err.Contains("C++Builder projects are not supported."));
            }
        }

        [Fact]
        public void DocumentsTheProjectBesideItOrInTheOutputFolder()
        {
            Program.WriteProject(dir);
            Program run = Program.Run(dir, "Demo.dproj");
            Assert.Equal(0, run.Status);
            Assert.Equal("", run.Err);
            // All whitespace is stripped so the checks do not depend on HTML layout, hence
            // "<h2id=" and "ProjectDemo".
            string html = Regex.Replace(read("out", "doc", "index.html"), @"\s+", "");
            Assert.Contains("<h1>ProjectDemo</h1>", html);
            Assert.Contains("<h2id=\"Shapes\">UnitShapes</h2><imgsrc=\"Shapes.svg\"", html);
            Assert.Contains("<td>TShape</td><td>TObject</td>", html);
            Assert.Contains("<td>TCircle</td><td>TShape</td>", html);
            Assert.Contains("<h2id=\"Animals\">UnitAnimals</h2>", html);
            Assert.Contains("<td>TAnimal</td><td>TPersistent</td></tr><tr><td>TDog</td><td>TAnimal</td></tr></table>", html);
            Assert.DoesNotContain("TBogus", html);
            Assert.DoesNotContain("TShapeClass", html);
            Assert.Contains("TCircle : TShape", read("out", "doc", "Shapes.svg"));
            Assert.Contains("TDog : TAnimal", read("out", "doc", "Animals.svg"));
            Assert.Contains("body", read("out", "doc", "stylesheet.css"));

            Assert.Equal(0, Program.Run(dir, "-q", "-o", "api", "Demo.dproj").Status);
            // Ordinal sorting puts upper case before lower case. So "Animals.svg" and "Shapes.svg"
            // come before "index.html", and the folder must hold exactly these four files.
            string[] files = Array.ConvertAll(Directory.GetFiles(Path.Combine(dir, "api")), f => Path.GetFileName(f));
            Array.Sort(files, StringComparer.Ordinal);
            Assert.Equal(new[] { "Animals.svg", "Shapes.svg", "index.html", "stylesheet.css" }, files);
        }

        [Fact]
        public void WithoutDiagramsOrNavigation()
        {
            Program.WriteProject(dir);
            Program.Run(dir, "--without-diagrams", "-o", "plain", "Demo.dproj");
            Assert.False(File.Exists(Path.Combine(dir, "plain", "Shapes.svg")));
            Assert.DoesNotContain("<img", read("plain", "index.html"));
            // Diagrams and navigation are switched off independently of each other.
            Assert.Contains("<nav>", read("plain", "index.html"));

            Program.Run(dir, "--without-navigation", "-o", "nonav", "Demo.dproj");
            Assert.True(File.Exists(Path.Combine(dir, "nonav", "Shapes.svg")));
            Assert.Contains("<img", read("nonav", "index.html"));
            Assert.DoesNotContain("<nav>", read("nonav", "index.html"));
        }

        [Fact]
        public void QuietSilencesTheProgressLines()
        {
            Program.WriteProject(dir);
            Assert.Contains("Unit Animals", Program.Run(dir, "Demo.dproj").Out);
            foreach (string quiet in new[] { "-q", "--quiet" })
            {
                Program run = Program.Run(dir, quiet, "Demo.dproj");
                // Quiet empties standard output without changing the exit status.
                Assert.Equal("", run.Out);
                Assert.Equal(0, run.Status);
            }
        }

        [Fact]
        public void VerboseShowsTheConfigurationInUse()
        {
            Program.WriteProject(dir);
            Program run = Program.Run(dir, "-v", "-q", "-o", "doc", "Demo.dproj");
            // The default unit search path is lib/Win32/debug and lib/Win32/release, two folders
            // above the one holding the exe. For an exe in X/bin, lib is X/lib/Win32.
            string lib = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Program.Exe)), "lib", "Win32");
            // With -q, only the verbose block is left. Lines end in "\n", and the block ends with
            // a blank line. The output folder is echoed as given, not resolved.
            Assert.Equal("Using configuration: Debug\nUnit search path: " + lib + "/debug;" + lib + "/release;\nInclude path: \nDefines: \nUnit aliases: \nOutput folder: doc\n\n", run.Out);
        }

        [Fact]
        public void BuildConfigSelectsItsProperties()
        {
            Program.WriteProject(dir);
            Program run = Program.Run(dir, "-v", "--build-config", "Release", "Demo.dproj");
            // Release's own search path "rtl" replaces the defaults. No System.TObject is found
            // there, which gives the warning checked below.
            Assert.Contains("Using configuration: Release\nUnit search path: rtl\n", run.Out);
            Assert.Contains("Unit aliases: WinTypes=Windows\n", run.Out);
            Assert.Contains("System.TObject was not found", run.Err);
        }

        [Fact]
        public void CommandLineValuesAreMergedWithTheProjectsAndReachTheCompiler()
        {
            Program.WriteProject(dir);
            Directory.CreateDirectory(Path.Combine(dir, "my rtl"));
            // Copying System.pas into "my rtl" is what keeps the error output empty further down.
            File.Copy(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Program.Exe)), "lib", "Win32", "release", "System.pas"), Path.Combine(dir, "my rtl", "System.pas"));
            Directory.CreateDirectory(Path.Combine(dir, "inc"));
            File.WriteAllText(Path.Combine(dir, "inc", "Birds.inc"), "  TBird = class(TAnimal)\n  end;\n");
            // TBird can only appear in the docs if the "-I inc" path reaches the compiler and
            // Birds.inc is found.
            File.WriteAllText(Path.Combine(dir, "Units", "Animals.pas"), read("Units", "Animals.pas").Replace("implementation", "{$I Birds.inc}\nimplementation"));
            Program run = Program.Run(dir, "-v", "-q", "-DFOO", "-D", "BAR", "-I", "inc", "-U", Path.Combine(dir, "my rtl"), "-ADbiTypes=BDE", "--build-config=Release", "Demo.dproj");
            // A path containing a space is printed in quotes. Command-line units come before the
            // project's "rtl", while aliases and defines are appended after the project's own.
            Assert.Contains("Unit search path: \"" + Path.Combine(dir, "my rtl") + "\";rtl\nInclude path: inc\nDefines: FOO;BAR\nUnit aliases: WinTypes=Windows;DbiTypes=BDE\n", run.Out);
            Assert.Equal("", run.Err);
            Assert.Contains("<td>TBird</td><td>TAnimal</td>", Regex.Replace(read("out", "doc", "index.html"), @"\s+", ""));
        }

        [Fact]
        public void MissingSystemUnitIsReportedAndTheDocsAreStillWritten()
        {
            Program.WriteProject(dir);
            // The folder passed with -U holds no System unit, yet the run still succeeds and
            // writes the docs.
            Program run = Program.Run(dir, "-q", "-U", dir, "Demo.dproj");
            Assert.Equal("Warning: System.TObject was not found on the unit search path; use -U to point at the Delphi RTL.", run.Err.Trim());
            Assert.Equal(0, run.Status);
            Assert.Contains("TCircle", read("out", "doc", "index.html"));
        }

        [Fact]
        public void GroupDocumentsEveryProjectItLists()
        {
            Program.WriteProject(Path.Combine(dir, "One"), "One");
            Program.WriteProject(Path.Combine(dir, "Two"), "Two");
            // The missing Gone project is reported by its full path while the other two are still
            // documented. Each project gets out/doc beside itself.
            File.WriteAllText(Path.Combine(dir, "All.groupproj"),
@"<Project xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup><ProjectGuid>{00000000-0000-0000-0000-000000000001}</ProjectGuid></PropertyGroup>
  <ItemGroup>
    <Projects Include=""One\One.dproj""><Dependencies/></Projects>
    <Projects Include=""Two\Two.dproj""><Dependencies/></Projects>
    <Projects Include=""Gone\Gone.dproj""><Dependencies/></Projects>
  </ItemGroup>
  <Import Project=""$(BDS)\Bin\CodeGear.Group.Targets"" Condition=""Exists('$(BDS)\Bin\CodeGear.Group.Targets')""/>
</Project>");
            Program run = Program.Run(dir, "-q", "All.groupproj");
            Assert.Equal(0, run.Status);
            Assert.Contains(Path.Combine(dir, "Gone", "Gone.dproj") + " not found", run.Err);
            Assert.Contains("<h1>Project One</h1>", read("One", "out", "doc", "index.html"));
            Assert.Contains("<h1>Project Two</h1>", read("Two", "out", "doc", "index.html"));
        }

        [Fact]
        public void OutputFolderThatCannotBeCreatedFails()
        {
            Program.WriteProject(dir);
            // This path cannot be created, so the run stops with status 1 and echoes the path as
            // given.
            Program run = Program.Run(dir, "-q", "-o", "Demo.dpr/doc", "Demo.dproj");
            Assert.Equal(1, run.Status);
            Assert.Equal("Could not create output folder Demo.dpr/doc", run.Err.Trim());
        }

        [Fact]
        public void MissingCompilerLibraryExplainsWhereToRun()
        {
            string bin = Path.Combine(dir, "bin");
            Directory.CreateDirectory(bin);
            // Only the exe and Stubs.dll are copied, leaving out the compiler library.
            foreach (string file in new[] { "GenDocCLI.exe", "Stubs.dll" })
                File.Copy(Path.Combine(Path.GetDirectoryName(Program.Exe), file), Path.Combine(bin, file));
            Program.WriteProject(dir);
            Program run = Program.RunExe(Path.Combine(bin, "GenDocCLI.exe"), dir, "Demo.dproj");
            Assert.Equal(1, run.Status);
            // This message goes to standard output, not standard error.
            Assert.Contains("GenDocCLI.exe: could not load a required library", run.Out);
            Assert.Contains("\tbeside the Delphi compiler library (dcc32250.dll, or dcc64250.dll for 64 bits).", run.Out);
        }
    }
}

// Stand-in for the Delphi compiler's managed side (Borland.Delphi, Borland.Studio.Delphi): it reads each unit through the
// IDE's virtual file service and takes the unit name and class declarations from the text, with its {$I} include files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Borland.SCI;
using Borland.Studio.ToolsAPI;

namespace Borland.Delphi
{
    public static class Compiler
    {
        public static CompilerGlobals CompilerGlobalsInstance { get; set; }
    }

    /// <summary>What the IDE tells the compiler; GenDocCLI subclasses it.</summary>
    public abstract class CompilerGlobals
    {
        protected abstract void SetKibitzedSinceCompiled(string filename);
        protected abstract void GetCompilerOptions(string filename, ref string options, ref int compState);
        protected abstract bool IsDebuggerRunning();
        protected abstract bool IsBackgroundCompileActive();
        protected abstract bool IsCodeInsightActive();
        protected abstract void Lock();
        protected abstract void UnLock();
        protected abstract bool MainThreadRequest();
        protected abstract void ShowFileInEditor(string SFileName, int LineNum, bool AddHistory);

        internal string Options(string filename)
        {
            string options = string.Empty;
            int compState = 0;
            GetCompilerOptions(filename, ref options, ref compState);
            return options;
        }
    }
}

namespace Borland.Studio.Delphi
{
    /// <summary>Compiles one unit: its name and classes (TName = class(TAncestor); class alone means TObject).</summary>
    public class CompilerFactory
    {
        static readonly Regex comments = new Regex(@"\{[^}]*\}|\(\*[\s\S]*?\*\)|//[^\n]*|'[^']*'");
        static readonly Regex unitName = new Regex(@"^\s*unit\s+([\w.]+)\s*;", RegexOptions.IgnoreCase);
        static readonly Regex include = new Regex(@"\{\$I(?:NCLUDE)?\s+([^}\s]+)\s*\}", RegexOptions.IgnoreCase);
        static readonly Regex classDecl = new Regex(@"\b(\w+)\s*=\s*class\b(?!\s*(?:of\b|helper\b|;))(?:\s*(?:abstract|sealed)\b)?(?:\s*\(\s*([\w.]+))?", RegexOptions.IgnoreCase);

        static string read(string fileName)
        {
            IOTAVirtualFileService files = (IOTAVirtualFileService)BorlandIDE.Services.GetService(typeof(IOTAVirtualFileService));
            IOTAFileReader reader = files.GetReader(fileName, 0);
            List<byte> bytes = new List<byte>();
            for (byte[] chunk; (chunk = reader.Read(4096, 0)).Length > 0; )
                bytes.AddRange(chunk);
            reader.Close();
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <returns>the first folder's dir/name that exists, or null</returns>
        internal static string Find(IEnumerable<string> dirs, string name)
        {
            return dirs.Select(dir => Path.Combine(dir, name)).FirstOrDefault(File.Exists);
        }

        /// <returns>the unit, or null when the file can't be read or is not a unit</returns>
        internal SciFile Compile(string fileName, SciProject project, IEnumerable<string> includePath)
        {
            string text;
            try
            {
                text = read(fileName);
            }
            catch (Exception)
            {
                return null;
            }
            // {$I name}: the included file's text, from the unit's folder or the -I include path
            text = include.Replace(text, m =>
            {
                string path = Find(new[] { Path.GetDirectoryName(fileName) }.Concat(includePath), m.Groups[1].Value);
                return path == null ? m.Value : read(path);
            });
            string code = comments.Replace(text, m => new string(' ', m.Length));
            Match unit = unitName.Match(code);
            if (!unit.Success)
                return null;
            SciFile file = new SciFile(unit.Groups[1].Value, fileName, text) { Project = project };
            foreach (Match m in classDecl.Matches(code))
            {
                SciElement c = new SciElement { Name = m.Groups[1].Value, Project = project, ContainingFile = file };
                c.Ancestor = m.Groups[2].Success ? m.Groups[2].Value : "TObject";
                file.Classes.Add(c);
            }
            return file;
        }
    }

    /// <summary>A Delphi project's parse manager: compiles the project's modules, and units found on the -U search path.</summary>
    public class DelphiProjectSymbolManager : IProjectParseManager
    {
        private readonly IOTAProject project;
        private readonly CompilerFactory compiler;

        public DelphiProjectSymbolManager(IOTAProject project, CompilerFactory factory)
        {
            this.project = project;
            this.compiler = factory;
        }

        public void Parse(SciProject sciProject)
        {
            List<string> includePath = SearchPath("-I").ToList();
            for (int i = 0; i < project.ModuleCount; i++)
            {
                SciFile file = compiler.Compile(project.GetModuleFileName(i), sciProject, includePath);
                if (file != null)
                    sciProject.Files.Add(file);
            }
        }

        public SciFile FindUnit(SciProject sciProject, string unitName)
        {
            string path = CompilerFactory.Find(SearchPath("-U"), unitName + ".pas");
            return path == null ? null : compiler.Compile(path, sciProject, SearchPath("-I").ToList());
        }

        /// <returns>the folders of a compiler option (-U, -I), from the project's folder</returns>
        IEnumerable<string> SearchPath(string flag)
        {
            string options = Borland.Delphi.Compiler.CompilerGlobalsInstance.Options(project.FileName);
            foreach (Match option in Regex.Matches(options, "(?:\"[^\"]*\"|\\S)+"))
                if (option.Value.StartsWith(flag))
                    foreach (string dir in option.Value.Substring(2).Split(';'))
                        if (dir.Length > 0)
                            yield return Path.Combine(Path.GetDirectoryName(project.FileName), dir.Trim('"'));
        }
    }
}

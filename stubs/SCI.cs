// Stand-in for the IDE's SCI code model (Borland.SCI): projects, units and classes as the Delphi compiler stand-in parsed them.
using System;
using System.Collections.Generic;
using VFS;

namespace Borland.SCI
{
    public enum SciProjectKind { ProjectModel }

    public class SciPositions
    {
        public int StartOffset { get; }
    }

    public class SciObject
    {
        public string Name { get; internal set; }
        public SciProject Project { get; internal set; }
        public SciFile ContainingFile { get; internal set; }
        public SciPositions Positions { get; } = new SciPositions();
    }

    /// <summary>A class declared in a unit.</summary>
    public class SciElement : SciObject
    {
        public bool Deleted { get { return false; } }
        internal string Ancestor { get; set; }
    }

    /// <summary>A parsed unit: its name, file and classes.</summary>
    public class SciFile : SciObject
    {
        private readonly string text;
        internal readonly List<SciElement> Classes = new List<SciElement>();

        internal SciFile(string unitName, string fileName, string text)
        {
            Name = unitName;
            QualifiedName = fileName;
            ContainingFile = this;
            this.text = text;
        }

        public string QualifiedName { get; private set; }
        public bool IsDeleted { get { return false; } }
        public string GetText() { return text; }
    }

    /// <summary>What a project's parse manager does for the code model.</summary>
    public interface IProjectParseManager
    {
        /// <summary>Parses the project's own units into project.Files.</summary>
        void Parse(SciProject project);
        /// <summary>Finds and parses a unit that is not in the project, or null.</summary>
        SciFile FindUnit(SciProject project, string unitName);
    }

    public class SciProject
    {
        private readonly IProjectParseManager manager;
        internal readonly List<SciFile> Files = new List<SciFile>();
        private readonly List<SciFile> library = new List<SciFile>();

        internal SciProject(string name, IProjectParseManager manager)
        {
            Name = name;
            this.manager = manager;
        }

        public string Name { get; private set; }
        public SciProjectKind Kind { get; private set; }

        /// <summary>Finds "Unit.Class"; with searchLibraries, also in units found on the unit search path.</summary>
        public SciElement FindClass(string qualifiedName, bool searchLibraries)
        {
            int dot = qualifiedName.LastIndexOf('.');
            string unit = qualifiedName.Substring(0, Math.Max(dot, 0)), name = qualifiedName.Substring(dot + 1);
            SciElement found = find(Files, unit, name) ?? find(library, unit, name);
            if (found == null && searchLibraries)
            {
                SciFile file = manager.FindUnit(this, unit);
                if (file != null)
                {
                    library.Add(file);
                    found = find(library, unit, name);
                }
            }
            return found;
        }

        private static SciElement find(List<SciFile> files, string unit, string name)
        {
            SciFile file = files.Find(f => string.Equals(f.Name, unit, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : file.Classes.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public static class SciModelAccess
    {
        public static Impl.SciModelImpl Model { get { return Impl.SciModelImpl.Instance; } }
    }
}

namespace Borland.SCI.Impl
{
    /// <summary>The code model: one SciProject per platform project, parsed by the project's parse manager.</summary>
    public class SciModelImpl
    {
        public static readonly SciModelImpl Instance = new SciModelImpl();
        private readonly List<SciProject> projects = new List<SciProject>();

        public static void Init()
        {
        }

        public SciProject AddProject(PlatformProject pp)
        {
            IProjectParseManager manager = (IProjectParseManager)pp.GetService(typeof(IProjectParseManager));
            SciProject project = new SciProject(pp.Name, manager);
            manager.Parse(project);
            projects.Add(project);
            return project;
        }

        public void RemoveProject(PlatformProject pp)
        {
            projects.RemoveAll(p => p.Name == pp.Name);
        }

        public IEnumerable<SciProject> Projects()
        {
            return projects;
        }
    }
}

namespace Borland.SCI.IDEInterop
{
    public delegate void FileChangedHandler(string fullFileName);

    public interface IIdeFileChangeMonitor { }
}

/*
 * Keeps process-wide static state for the command-line host: projects loaded from MSBuild project
 * or group files, extra include files, and a lazily built lookup table of files by name.
 * LoadProject fills the project list first, recursing into group entries. The fake Tools API
 * services then read ActiveProject and MainProjectGroup from here, and the virtual file service
 * resolves names through GetFile and AddIncludeFile.
 */
namespace Branetec.Modeling.GenDocCLI.ProjectX {
    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using VFS;
    using Borland.Studio.ToolsAPI;

    public class XProjectHost {
        /// <summary>
        /// Returns an absolute path, so a relative item include is resolved against the given
        /// directory and ".." segments are collapsed.
        /// </summary>
        static string CombinePath(string p1, string p2) {
            return new FileInfo(Path.Combine(p1, p2)).FullName;
        }

        static string projectGroupFile = null;

        public static string ProjectGroupFile {
            get { return projectGroupFile; }
            set { projectGroupFile = value; }
        }

        public static PlatformProjectX LoadProject(string fileName, string buildConfiguration, out string resourceIdentifier) {
            resourceIdentifier = null;
            // The first file ever loaded stays recorded as the group file; nested loads leave it
            // unchanged.
            if(ProjectGroupFile == null)
                ProjectGroupFile = fileName;

            PlatformProjectX project = null;

            // A file already in the list, matched by exact case-sensitive full name, returns null,
            // so a group that names a project twice loads it once.
            if(projects.Find(delegate(PlatformProjectX pp) { return String.Compare(pp.FullName, fileName) == 0; }) != null)
                return null;

            try {
                // Points the global build engine at the folder of its own assembly. Any failure
                // here is ignored, and loading continues.
                Microsoft.Build.BuildEngine.Engine.GlobalEngine.BinPath = System.IO.Path.GetDirectoryName(typeof(Microsoft.Build.BuildEngine.Engine).Assembly.Location);
            } catch {
            }
            Microsoft.Build.BuildEngine.Project prj = new Microsoft.Build.BuildEngine.Project(Microsoft.Build.BuildEngine.Engine.GlobalEngine);

            try {
                if(fileName.ToLowerInvariant().EndsWith(".cbproj")) {
                    resourceIdentifier = "error_cpp_not_supported";
                    return null;
                }

                prj.Load(fileName);
                FileInfo pfi = new FileInfo(prj.FullFileName);

                // A null or empty configuration keeps whatever Config the project file itself
                // evaluates to.
                if(buildConfiguration != null && buildConfiguration != String.Empty)
                    prj.GlobalProperties.SetProperty("Config", buildConfiguration);

                OTABuildConfiguration cfg = new OTABuildConfiguration(prj.EvaluatedProperties["Config"]?.FinalValue);
                cfg.Define(prj.EvaluatedProperties);
                Microsoft.Build.BuildEngine.BuildProperty type = prj.EvaluatedProperties["ProjectType"];
                if(type != null && type.Value.StartsWith("Cpp")) {
                    resourceIdentifier = "error_cpp_not_supported";
                    return null;
                }

                foreach(Microsoft.Build.BuildEngine.BuildItemGroup big in prj.ItemGroups) {
                    foreach(Microsoft.Build.BuildEngine.BuildItem bf in big) {
                        switch(bf.Name) {
                            case "Projects":
                                // Group entries recurse. A child's project replaces the current
                                // one only when it is not null, so the last child that loads wins,
                                // and each recursive call overwrites resourceIdentifier.
                                project = LoadProject(CombinePath(pfi.Directory.FullName, bf.Include), buildConfiguration, out resourceIdentifier) ?? project;
                                break;
                            case "DelphiCompile":
                            case "DCCReference":
                            case "None":
                                // The project object is created lazily on the first source item. A
                                // file with neither source items nor a loadable group entry
                                // therefore returns null.
                                if(project == null) {
                                    project = new PlatformProjectX(pfi.FullName);
                                    project.SetConfiguration(cfg);
                                    projects.Add(project);
                                }
                                project.addDCCReference(CombinePath(pfi.Directory.FullName, bf.Include)); //use the include to get relative fileinfo
                                break;
                        }
                    }
                }
            } catch(Exception e) {
                // Any load error is written to standard error and makes the result null, even
                // though projects already added by children stay in the list.
                Console.Error.WriteLine(e.Message);
                project = null;
            }

            return project;
        }

        static List<PlatformProjectX> projects = new List<PlatformProjectX>();
        static List<PlatformFile> includeFiles = new List<PlatformFile>();
        /// <summary>
        /// Built once, on the first GetFile call, from AllFiles; after that only AddIncludeFile
        /// adds entries to it.
        /// </summary>
        static Hashtable quickFilesTable = null;

        public static List<PlatformProjectX> Projects {
            get {
                return projects;
            }
        }

        public static PlatformProject GetProject(string projectName) {
            return Projects.Find(delegate(PlatformProjectX p) { return p.Name == projectName; });
        }

        public static IOTAProjectGroup MainProjectGroup {
            get {
                return new OTAProjectGroup();
            }
        }

        public static IOTAProject ActiveProject {
            get {
                return projects[0].IOTAProject;
            }
        }

        public static List<PlatformFile> AllFiles {
            get {
                List<PlatformFileX> all = new List<PlatformFileX>();
                projects.ForEach(delegate(PlatformProjectX proj) {
                    all.AddRange(proj.FilesAsList);
                });
                // Include files come after project files, so when GetFile builds its table, an
                // include file overwrites a project file with the same lowercased name.
                includeFiles.ForEach(delegate(PlatformFile pf) { all.Add((PlatformFileX) pf); });
                return all.ConvertAll<PlatformFile>(delegate(PlatformFileX inf) { return inf; });
            }
        }

        public static PlatformFile GetFile(string fileName) {
            if(quickFilesTable == null) {
                quickFilesTable = new Hashtable();
                AllFiles.ForEach(delegate(PlatformFile f) { quickFilesTable[f.FullName.ToLowerInvariant()] = f; });
            }
            // Keys are lowercased full names, so the match ignores case. An unknown name returns
            // null.
            return (PlatformFile) quickFilesTable[fileName.ToLowerInvariant()];
        }

        static internal PlatformFileX AddIncludeFile(string fileName) {
            PlatformFileX file = new PlatformFileX(null, fileName);
            includeFiles.Add(file);

            // If no table exists yet, the file is still in includeFiles and enters the table when
            // GetFile first builds it.
            if(quickFilesTable != null)
                quickFilesTable[fileName.ToLowerInvariant()] = file;

            return file;
        }
    }
}

/*
 * Resolves file system locations for the command-line documentation generator: the executable's
 * directory, locale-specific folders under ..\ObjRepos\<language>, the templates folder, project
 * root and QA folders, and defaults for the environment variables the unit search path relies on.
 * Callers reach one shared object through GetInstance. Path results pass through trimLastSlash so
 * separators come back uniform and without a trailing slash. probeEnvironment fills in only the
 * variables that are missing, and defaultUnitSearchPath calls it first so that its %BDSLIB% and
 * %PLATFORM% references expand.
 */
using System;
using System.Reflection;
using System.IO;
using Borland.SCI;
using System.Reflection.Emit;
using Borland.SCI.Impl;
using Branetec.Modeling.GenDocCLI;
using Branetec.Modeling.GenDocCLI.Cardboard;

namespace Branetec.Modeling.GenDocCLI
{
    class FolderGate
    {
        /// <summary>
        /// Shared instance, created on the first GetInstance call and returned unchanged by every
        /// later call.
        /// </summary>
        private static FolderGate ourInstance;
       

        private FolderGate()
        {
           
        }

        static public FolderGate GetInstance()
        {
            if (ourInstance == null)
                ourInstance = new FolderGate();
            return ourInstance;
        }

        /// <summary>
        /// Names of the environment variables that probeEnvironment fills in and
        /// defaultUnitSearchPath expands.
        /// </summary>
        private sealed class EnvironmentVariables
        {
            public const string TP = "TP";
            public const string BDS = "BDS";
            public const string BDSLIB = "BDSLIB";
            public const string PLATFORM = "PLATFORM";
        }

        public String GetExecutableName()
        {
            return Path.GetFileName(Assembly.GetExecutingAssembly().GetName().CodeBase);
        }

        public String GetExecutablePath()
        {
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        }

        public String GetApplicationHome()
        {
            String myLanguage = LocaleUtil.MyLanguage;
            // Example: with the executable in C:\app\bin and language "en", DirectoryInfo resolves
            // the ".." and the result is C:\app\ObjRepos\en\QA.
            String relativePath = @"..\ObjRepos\" + myLanguage + "\\QA";
            System.IO.DirectoryInfo path = new System.IO.DirectoryInfo(System.IO.Path.Combine(GetExecutablePath(), relativePath));
            return trimLastSlash(path.FullName);
        }

        public String GetPathToGenDocStuff()
        {
            String myLanguage = LocaleUtil.MyLanguage;
            // Same scheme as GetApplicationHome but ends in GenDoc. DocOptionnik takes the XSL and
            // CSS files from this folder.
            String relativePath = @"..\ObjRepos\" + myLanguage + "\\GenDoc";
            System.IO.DirectoryInfo path = new System.IO.DirectoryInfo(System.IO.Path.Combine(GetExecutablePath(), relativePath));
            return trimLastSlash(path.FullName);
        }

        public static String trimLastSlash(String s)
        {
            String sep = Path.DirectorySeparatorChar.ToString();
            // Trace for "C:/a//b/": slashes become "C:\a\\b\", the doubled separator collapses to
            // give "C:\a\b\", and the trailing separator is then cut, leaving "C:\a\b". A leading
            // double separator, as in \\server\share, is added back after the collapse, so UNC
            // prefixes survive.
            s = s.Trim().Replace("/", sep);
            s = (s.StartsWith(sep + sep) ? sep : "") + s.Replace(sep + sep, sep);
            if (s.EndsWith(sep))
                s = s.Substring(0, s.Length - 1);
            // On Windows a single leading separator is removed, so "\a\b" becomes "a\b", while a
            // UNC double prefix is kept.
            if (s.StartsWith(sep) && !s.StartsWith(sep + sep) && sep == @"\")
                s = s.Substring(1);
            return s;
        }

        public String getProjectRootFolder(SciProject project)
        {
            
            String result = null;
            
            // The IDE project is looked up by name. When it is found, its folder is used.
            // Otherwise the libraries model support folder is used.
            Borland.Together.OpenAPI3.IDECore.Project.IIdeProject platformProject = Borland.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.Name);
             if (platformProject!= null)
                result = (platformProject as VFS.PlatformProject).Folder;
             else
                 result = Borland.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath();
            return trimLastSlash(result);
        }

        /// <summary>
        /// Climbs from the element's entity to the nearest ancestor whose metaclass is "Project".
        /// </summary>
        static Borland.Together.OpenAPI3.Model.Elements.Entity getModelProjectEntity(Borland.Together.OpenAPI3.Model.Elements.Element element)
        {
            return Borland.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(Borland.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(element), "Project", true);
        }

        /// <summary>
        /// Returns &lt;project root&gt;\QA for a model Element or a SciElement, and null for any
        /// other kind of reference.
        /// </summary>
        internal String getQAFolder(Object reference)
        {
            String qaFolder = null;
 
            if (reference is Borland.Together.OpenAPI3.Model.Elements.Element)
            {
                qaFolder = getProjectRootFolder(Borland.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciProject(getModelProjectEntity((Borland.Together.OpenAPI3.Model.Elements.Element)reference))) + @"\QA";
            }
            else if (reference is SciElement)
            {
                return getProjectRootFolder((reference as SciElement).Project) + @"\QA";
            }
            return qaFolder;
        }
        internal String GetInstallationDirectory()
        {
            return GetExecutablePath();
        }



        internal String TemplateDirectory
        {
            get
            {
                // Path.Combine does not resolve "..", so the result keeps it, as in
                // C:\app\bin\..\templates.
                return Path.Combine(GetExecutablePath(), "..\\templates");
            }
        }

        internal String ApplicationDataDirectory
        {
            get
            {
                return GetInstallationDirectory();
            }
        }

        /// <summary>
        /// Sets only the variables that are unset, so values already present in the environment
        /// take precedence. Example defaults for an executable in C:\app\bin: BDS=C:\app,
        /// BDSLIB=C:\app\lib, PLATFORM=Win32.
        /// </summary>
        internal void probeEnvironment()
        {
            String bds;
            if ((bds = Environment.GetEnvironmentVariable(EnvironmentVariables.BDS)) == null)
            {
                DirectoryInfo path = new DirectoryInfo(GetExecutablePath());
                // The parent of the executable's directory, so C:\app\bin gives C:\app.
                bds = path.Parent.FullName;
                Environment.SetEnvironmentVariable(EnvironmentVariables.BDS, bds);
            }
            String bdsLib;
            if ((bdsLib = Environment.GetEnvironmentVariable(EnvironmentVariables.BDSLIB)) == null)
            {
                bdsLib = Path.Combine(bds, "lib");
                Environment.SetEnvironmentVariable(EnvironmentVariables.BDSLIB, bdsLib);
            }
            String platform;
            if ((platform = Environment.GetEnvironmentVariable(EnvironmentVariables.PLATFORM)) == null)
            {
                platform = "Win32";
                Environment.SetEnvironmentVariable(EnvironmentVariables.PLATFORM, platform);
            }
        }

        internal String defaultUnitSearchPath()
        {
            probeEnvironment();
            // With BDSLIB=C:\app\lib and PLATFORM=Win32 this expands to
            // "C:\app\lib\Win32\debug;C:\app\lib\Win32\release;". The trailing semicolon lets the
            // TP entries be appended directly.
            String unitSearchPath = Environment.ExpandEnvironmentVariables("%BDSLIB%" + Path.DirectorySeparatorChar + "%PLATFORM%" + Path.DirectorySeparatorChar + "debug;%BDSLIB%" + Path.DirectorySeparatorChar + "%PLATFORM%" + Path.DirectorySeparatorChar + "release;");
            // When TP is set, three more entries follow: TP\lib\PLATFORM\debug,
            // TP\intermediate\debug\dcp and TP\intermediate\debug\lib.
            if (Environment.GetEnvironmentVariable(EnvironmentVariables.TP) != null)
            {
                unitSearchPath = unitSearchPath + Environment.ExpandEnvironmentVariables("%TP%" + Path.DirectorySeparatorChar + "lib" + Path.DirectorySeparatorChar + "%PLATFORM%" + Path.DirectorySeparatorChar + "debug;%TP%" + Path.DirectorySeparatorChar + "intermediate" + Path.DirectorySeparatorChar + "debug" + Path.DirectorySeparatorChar + "dcp;%TP%" + Path.DirectorySeparatorChar + "intermediate" + Path.DirectorySeparatorChar + "debug" + Path.DirectorySeparatorChar + "lib;");
            }
            return unitSearchPath;
        }
    }
}

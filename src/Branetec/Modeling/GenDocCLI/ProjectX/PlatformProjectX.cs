using System;
using System.Collections.Generic;
using System.Collections;
using VFS;
using Borland.Studio.ToolsAPI;
using System.IO;
using Borland.Studio.Delphi;
using Borland.Together.OpenAPI3.IDECore.Project;
using Borland.SCI;


namespace Branetec.Modeling.GenDocCLI.ProjectX
{
    public class PlatformProjectX : IIdeProject, PlatformProject, IOTAProjectOptions, IOTAOptions, IOTAProjectOptionsConfigurations
    {
        private const string SUPPORT_FOLDER_PREFIX = "ModelSupport";

        private List<PlatformFileX> files;
        private string fullPath;
        private string folder;
        private DelphiProjectSymbolManager projectParseManager;
        private FakeIOTAProject iotaProject;
        private OTABuildConfiguration baseBuildConfiguration;
        private SciProject sciProject;

        public PlatformProjectX(string projectPath) {
            FileInfo f = new FileInfo(projectPath);
            fullPath = projectPath;
            folder = f.Directory.FullName;
            files = new List<PlatformFileX>();
            iotaProject = new FakeIOTAProject(this);
            projectParseManager = new DelphiProjectSymbolManager(iotaProject, new CompilerFactory());
        }

        internal void setSciProject(SciProject sciProject) {
            this.sciProject = sciProject;
        }

        public bool addDCCReference(string path) {
            files.Add(new PlatformFileX(this, path));
            return true;
        }

        internal void SetConfiguration(OTABuildConfiguration c) {
            baseBuildConfiguration = c;
        }

        internal IOTAProject IOTAProject {
            get { return iotaProject; }
        }

        public List<PlatformFileX> FilesAsList {
            get { return files; }
        }

        #region PlatformProjectImplementation

        public string Folder {
            get { return Path.GetDirectoryName(fullPath);}
        }

        private string[] propertyAsArray(string key) {
            string value = ((IOTABuildConfiguration)baseBuildConfiguration).GetValue(key);
            if (value != null) return value.Split(";".ToCharArray());
            return new string[0];
        }



        public string[] Defines
        {
            get { return propertyAsArray("Defines"); }
        }

        public string[] Includes
        {
            get { return propertyAsArray("IncludePath"); }
        }

        public string[] UnitAliases
        {
            get { return propertyAsArray("DCC_UnitAlias"); }
        }

        #endregion PlatformProjectImplementation


        #region PlatformProjectImplementation

        public string[] UnitSearchPath
        {
            get { return propertyAsArray("DCC_UnitSearchPath"); }
        }

        public string CmdLine
        {
            get { return string.Empty; }
        }

        public PlatformFile CreateFile(string fullPathWithoutExtension)
        {
            return null;
        }

        public PlatformFile CreateFile(string fullPath, string content)
        {
            return null;
        }

        public PlatformFile CreateFile(string fullPath, string content, bool createAsUnit)
        {
            return null;
        }

        public ICollection<PlatformReference> References
        {
            get { return new PlatformReference[0]; }
        }

        public string DefaultNamespace
        {
            get { return string.Empty; }
        }

        public void AddEntityListener(EntityListener listener)
        {
        }

        public void RemoveEntityListener(EntityListener listener)
        {
        }

        public string Language
        {
            get { return "delphi"; }
        }

        public string[] DefaultImports
        {
            get { return new string[0]; }
        }

        public string GetIDEOption(string name) {
            switch(name) {
            case "IsDelphiDotNet":return (false).ToString();
            }

            return string.Empty;
        }

        public object GetService(Type serviceType) {
            switch(serviceType.Name) {
                case "IProjectParseManager":
                    return projectParseManager;

                default:
                    return null;

            }
        }

        public Stream GetReadStream() {
            return null;
        }

        public Stream GetWriteStream() {
            return null;
        }

        public int FileCount
        { get { return files.Count; }
        }

        public System.Collections.IEnumerable AllFileNames
        { get {
                return Array.ConvertAll<PlatformFileX, string>(files.ToArray(), fi => fi.FullName);
                }
        }

        public IEnumerable AllPlatformFiles
        { get { return files.ToArray(); }
        }

        public IEnumerable Files
        { get { return files.ToArray(); }
        }

        public VFS.PlatformFile GetPlatformFile(string path)
        { return files.Find(pf => 0 == string.Compare(path, pf.FullName, true));
        }

        public bool Contains(string path)
        {
            return GetPlatformFile(path) != null;
        }

        public VFS.PlatformFile GetExternalFile(string path)
        { return null;
        }

        public string GetProjectOptionValue(string optionName)
        {
            return null;
        }

        public void SetProjectOptions(string[][] nameValuePairs)
        {
        }

        public bool NotifyRename(string filename, string namespaceName, string oldName, string newName, string symbolKind, string typeName, string parentClass, string paramSig, string returnSig)
        {
            return false;
        }

        public PlatformProject Project
        { get { return null; }
        }

        public EntityKind Kind
        { get { return EntityKind.Project; }
        }

        public string Name
        { get {
            if (string.IsNullOrEmpty(fullPath))
                return string.Empty;

            string fileName = new System.IO.FileInfo(fullPath).Name;

            return (fileName.LastIndexOf('.') > 0 ? fileName.Substring(0, fileName.LastIndexOf('.')) : fileName);
         }
          set { }
        }

        public PlatformEntity Parent
        { get { return null; }
        }

        public string FullName { get { 
                return fullPath; 
     
            }
        }

        public string OldContent
        { get { return null; } }

        bool IOTAProjectOptions.ModifiedState {
            get { return false; }
            set { }
        }

        string IOTAProjectOptions.TargetName {
            get { return null; }
        }

        IOTAProjectOptionsConfigurations IOTAProjectOptions.Configurations {
            get { return this; }
        }

        void IOTAOptions.EditOptions() {
        }

        object IOTAOptions.GetOptionValue(string ValueName) {
            return null;
        }

        void IOTAOptions.SetOptionValue(string ValueName, object Value) {
        }

        IOTAOptionNames IOTAOptions.OptionNames {
            get { return new IOTAOptionNamesAdapter(new string[0]); }
        }

        int IOTAProjectOptionsConfigurations.ConfigurationCount {
            get { return 1; }
        }

        IOTABuildConfiguration IOTAProjectOptionsConfigurations.GetConfiguration(int Index) {
            return baseBuildConfiguration;
        }

        IOTABuildConfiguration IOTAProjectOptionsConfigurations.ActiveConfiguration {
            get { return baseBuildConfiguration; }
            set { }
        }

        string IOTAProjectOptionsConfigurations.CurrentConfiguration {
            get { return baseBuildConfiguration == null ? "" : ((IOTABuildConfiguration)baseBuildConfiguration).Name; }
        }

        IOTABuildConfiguration IOTAProjectOptionsConfigurations.BaseConfiguration {
            get { return baseBuildConfiguration; }
        }

        IOTABuildConfiguration IOTAProjectOptionsConfigurations.AddConfiguration(string Name, IOTABuildConfiguration Parent) {
            return baseBuildConfiguration = (OTABuildConfiguration)Parent;
        }

        void IOTAProjectOptionsConfigurations.RemoveConfiguration(string Name) {}
        #endregion


           public object NativeProject
        {
            get
            {
                return GetSciProject(false);
            }
        }
        public SciProject GetSciProject(bool createIfNotExists)
        {
            return sciProject;
        }

        public Borland.Together.OpenAPI3.IDECore.Project.ITGProject TGProject
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string ModelSupportFolderName {
            get {
                string defaultFolder = Path.Combine(folder, SUPPORT_FOLDER_PREFIX);
                if (Directory.Exists(defaultFolder))
                    return SUPPORT_FOLDER_PREFIX;
                else
                    return GetModelSupportFolder(this.Name);
            }
        }

        /// <summary>
        /// Gets the Model Support folder namne.
        /// </summary>
        /// <param name="projectName">The name of the project.</param>
        /// <returns>The name of the Model Support folder.</returns>
        public static string GetModelSupportFolder(string projectName)
        {
            return SUPPORT_FOLDER_PREFIX + "_" + projectName;
        }

        private string myModelSupportPath;

        public string ModelSupportPath {
            get {
                if (myModelSupportPath == null)
                    myModelSupportPath = calculateModelSupportPath();
                return myModelSupportPath;
            }
        }


        private string calculateModelSupportPath() {
            string modelSupportPath = null;
            foreach (PlatformFileX file in files) {
                string fileName = file.FullName;
                if (fileName != null) {
                    int index = 0;
                    if ((index = fileName.IndexOf(this.ModelSupportFolderName)) != -1) {
                        int lastIndex = index + this.ModelSupportFolderName.Length;
                        modelSupportPath = new DirectoryInfo(fileName.Substring(0, lastIndex)).FullName;
                        break;
                    }
                }
            }

            if (null == modelSupportPath) {
                modelSupportPath = Path.Combine(Path.GetDirectoryName(this.FullName), this.ModelSupportFolderName);
            }

            return modelSupportPath;
        }

        private void updateModelSupportPath(string oldName, string newName) {
            if (myModelSupportPath != null) {
                myModelSupportPath = myModelSupportPath.Replace(string.Concat(SUPPORT_FOLDER_PREFIX, "_", oldName), String.Concat(SUPPORT_FOLDER_PREFIX, "_", newName));
            }
        }

    

        public string RootNamespace {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void IncludeFile(string file) { }
        public void IncludeFile(string parent, string file) { }

        public void ExcludeFile(string file) { }

        public void RenameFile(string oldPath, string newName) { }

        public void RenameFolder(string oldPath, string newName) { }

        public void DeleteFolder(string path) { }

        public void DeleteFile(string file) { }

        public void IncludeFolder(string folder) { }

        public bool ExcludeFolder(string sFolder) { return true; }

        public bool IsSaved { get { return true; } }

        public void Save(bool a, bool b) { }


        private class IOTAOptionNamesAdapter : IOTAOptionNames {
            private string[] names;
            internal IOTAOptionNamesAdapter(string[] names) {
                this.names = names;
            }

            int IOTAOptionNames.Count {
                get { return names.Length; }
            }

            string IOTAOptionNames.GetName(int index) {
                return names[index];
            }

            OTATypeKind IOTAOptionNames.GetType(int index) {
                return OTATypeKind.otString;
            }
        }

    }
}

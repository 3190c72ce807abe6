// Stand-in for the RAD Studio IDE's Open Tools API (Borland.Studio.ToolsAPI): the types and members GenDocCLI uses.
using System;
using System.ComponentModel.Design;

namespace Borland.Studio.ToolsAPI
{
    public delegate void BeforeCompileHandler(object sender, EventArgs e);
    public delegate void AfterCompileHandler(object sender, EventArgs e);
    public delegate void FileNotificationHandler(object sender, EventArgs e);
    public delegate void ModuleAddedRemovedEventHandler(object sender, EventArgs e);
    public delegate void ModuleRenamedEventHandler(object sender, EventArgs e);
    public delegate void RenameNotificationEventHandler(object sender, EventArgs e);

    public enum OTATypeKind { otString }

    public static class OTAIDEPersonalities
    {
        public const string sDelphiPersonality = "Delphi.Personality";
    }

    public struct OTAEditPos
    {
        public int Col, Line;
        public OTAEditPos(int col, int line) { Col = col; Line = line; }
    }

    public struct OTACharPos
    {
        public int CharIndex, Line;
        public OTACharPos(int charIndex, int line) { CharIndex = charIndex; Line = line; }
    }

    public interface IOTACreator { }
    public interface IOTAFileSystem { }
    public interface IOTAFileWriter { }
    public interface IOTAModuleInfo { }
    public interface IOTAProjectBuilder { }
    public interface IOTAEnvironmentOptions { }
    public interface IOTAModuleHandlerGauntletMember { }
    public interface IOTAModuleHandlerGauntletService { }

    public interface IOTAService
    {
        string BinDirectory { get; }
    }

    public interface IOTATimerServices
    {
        void MarkElapsedTime(string description);
        int StartTimer(string description, string category);
        void StopTimer(int timerID);
    }

    public interface IOTAFileReader
    {
        byte[] Read(int length, int padding);
        void Close();
    }

    public interface IOTAVirtualFile
    {
        IOTAFileReader GetReader(int offset);
        IOTAFileWriter GetWriter();
        void Close();
    }

    public interface IOTAVirtualFileService
    {
        IOTAVirtualFile OpenFile(string filename);
        IOTAFileReader GetReader(string filename, int offset);
        IOTAFileWriter GetWriter(string filename);
    }

    public interface IOTAServiceProvider
    {
        void AddService(Type serviceType, object serviceHandler);
        object GetService(Type serviceType);
        void RemoveService(Type serviceType);
        IServiceContainer ServiceContainer { get; }
    }

    public interface IOTAEditor
    {
        void Show();
    }

    public interface IOTAEditView
    {
        OTAEditPos CursorPos { set; }
        void ConvertPos(bool EdPosToCharPos, ref OTAEditPos EditPos, ref OTACharPos CharPos);
        OTACharPos PosToCharPos(int pos);
        void MoveViewToCursor();
        void Paint();
    }

    public interface IOTASourceEditor
    {
        IOTAEditView GetEditView(int index);
    }

    public interface IOTADotNetModule
    {
        void ShowCode(int line);
        void ShowCodeOffset(int offset);
    }

    public interface IOTAModule : IOTAServiceProvider
    {
        event RenameNotificationEventHandler AfterRename;
        event RenameNotificationEventHandler BeforeRename;
        event EventHandler AfterSave;
        event EventHandler BeforeSave;
        event EventHandler Closed;
        event EventHandler Modified;
        event EventHandler Renamed;
        bool Close(bool forceClosed);
        IOTAEditor CurrentEditor { get; }
        string FileName { get; set; }
        string FileSystem { get; set; }
        IOTAModule GetOwnerModule(int index);
        void MarkModified();
        int ModuleFileCount { get; }
        IOTAEditor ModuleFileEditors(int index);
        int OwnerModuleCount { get; }
        bool Save(bool changeName, bool forceSave);
        void Show();
        void ShowFileName(string fileName);
    }

    public interface IOTAProject : IOTAModule
    {
        void Activate();
        void AddFile(string AFileName, bool IsUnitOrForm);
        void AddFile(string fileName, string parentFile);
        void AddFile(string fileName);
        bool FileInProject(string fileName);
        string GetModuleFileName(int index);
        IOTAModuleInfo GetModuleInfo(int index);
        event ModuleAddedRemovedEventHandler ModuleAdded;
        event ModuleAddedRemovedEventHandler ModuleRemoved;
        event ModuleRenamedEventHandler ModuleRenamed;
        int ModuleCount { get; }
        string Personality { get; }
        IOTAProjectBuilder ProjectBuilder { get; }
        Guid ProjectGUID { get; }
        IOTAProjectOptions ProjectOptions { get; }
        void RemoveFile(string fileName);
        void Rename(string OldFileName, string NewFileName);
        string CurrentConfiguration { get; }
        string CurrentPlatform { get; }
    }

    public interface IOTAProjectGroup : IOTAModule
    {
        void AddNewProject();
        void AddExistingProject();
        void RemoveProject(IOTAProject project);
        IOTAProject ActiveProject { get; set; }
        int ProjectCount { get; }
        IOTAProject this[int index] { get; }
    }

    public interface IOTAProjectDependenciesList
    {
        void AddProject(IOTAProject AProject);
        int ProjectCount { get; }
        IOTAProject this[int index] { get; }
        void RemoveProject(IOTAProject AProject);
    }

    public interface IOTAProjectGroupProjectDependencies
    {
        IOTAProjectDependenciesList GetEmptyProjectDependenciesList();
        IOTAProjectDependenciesList GetProjectDependencies(IOTAProject AProject);
        IOTAProjectDependenciesList GetValidProjectDependencies(IOTAProject AProject);
        void SetProjectDependencies(IOTAProject AProject, IOTAProjectDependenciesList ADependencies);
    }

    public interface IOTAModuleServices
    {
        IOTAModule FindModule(string fileName);
        IOTAModule OpenModule(string fileName);
        IOTAProjectGroup MainProjectGroup { get; }
    }

    public interface IOTAOptionNames
    {
        int Count { get; }
        string GetName(int index);
        OTATypeKind GetType(int index);
    }

    public interface IOTAOptions
    {
        void EditOptions();
        object GetOptionValue(string ValueName);
        void SetOptionValue(string ValueName, object Value);
        IOTAOptionNames OptionNames { get; }
    }

    public interface IOTAProjectOptions
    {
        bool ModifiedState { get; set; }
        string TargetName { get; }
        IOTAProjectOptionsConfigurations Configurations { get; }
    }

    public interface IOTABuildConfiguration
    {
        string Name { get; set; }
        string Key { get; }
        IOTABuildConfiguration Parent { get; }
        int Count { get; }
        IOTABuildConfiguration GetChild(int Index);
        int PropertyCount { get; }
        string GetPropertyName(int Index);
        bool IsEmpty { get; }
        bool IsModified { get; }
        void Remove(string PropName);
        void Clear();
        bool PropertyExists(string PropName);
        string GetValue(string PropName);
        string GetValue(string PropName, bool IncludeInheritedValues);
        void SetValue(string PropName, string Value);
        bool GetBoolean(string PropName);
        bool GetBoolean(string PropName, bool IncludeInheritedValues);
        void SetBoolean(string PropName, bool Value);
        int GetInteger(string PropName);
        int GetInteger(string PropName, bool IncludeInheritedValues);
        void SetInteger(string PropName, int Value);
        string InheritedValue(string PropName);
        bool GetMerged(string PropName);
        void SetMerged(string PropName, bool Value);
    }

    public interface IOTAProjectOptionsConfigurations
    {
        int ConfigurationCount { get; }
        IOTABuildConfiguration GetConfiguration(int Index);
        IOTABuildConfiguration ActiveConfiguration { get; set; }
        string CurrentConfiguration { get; }
        IOTABuildConfiguration BaseConfiguration { get; }
        IOTABuildConfiguration AddConfiguration(string Name, IOTABuildConfiguration Parent);
        void RemoveConfiguration(string Name);
    }

    /// <summary>The IDE's service registry: GenDocCLI fills it with its own fakes.</summary>
    public static class BorlandIDE
    {
        public static IServiceContainer Services { get; set; }

        public static void AddService(Type serviceType, object service)
        {
            Services.AddService(serviceType, service);
        }

        public static IOTAModuleServices ModuleServices
        {
            get { return (IOTAModuleServices)Services.GetService(typeof(IOTAModuleServices)); }
        }

        public static IOTAService OTAService
        {
            get { return (IOTAService)Services.GetService(typeof(IOTAService)); }
        }
    }
}

namespace Borland.Studio.ToolsAPI.Impl
{
    /// <summary>Registers the IDE's own services; nothing to register here.</summary>
    public static class Intialize
    {
        public static void IDERegister()
        {
        }
    }
}

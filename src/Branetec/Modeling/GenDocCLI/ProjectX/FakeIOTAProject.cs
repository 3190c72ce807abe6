/*
 * Lets code written against the ToolsAPI project, module and service-provider interfaces read a
 * PlatformProjectX without a running IDE. File membership, module names and counts, the module
 * file name and the project options are all answered by forwarding to the wrapped platformProject.
 * Personality, configuration and platform come from a constant, an empty string and
 * XCompilerGlobals. Services live in a local table that AddService fills and GetService reads
 * back. Every interface member is implemented explicitly, so callers reach it only through a
 * ToolsAPI interface reference, never through a FakeIOTAProject variable.
 */
using System;
using System.Collections;
using ToolsAPI = Borland.Studio.ToolsAPI;
using System.ComponentModel.Design;

namespace Branetec.Modeling.GenDocCLI.ProjectX
{
    internal class FakeIOTAProject: ToolsAPI.IOTAProject
    {
        /// <summary>
        /// The wrapped project, set once by the constructor; every file, count, name and options
        /// query on this object reads it.
        /// </summary>
        private PlatformProjectX platformProject;
        /// <summary>
        /// Keyed by service Type. A Hashtable returns null for a missing key and rejects a null key
        /// with ArgumentNullException.
        /// </summary>
        private Hashtable services = new Hashtable();

        public FakeIOTAProject(PlatformProjectX platformProject)
        {
            this.platformProject = platformProject;
        }

        void ToolsAPI.IOTAProject.Activate()
        {}

        void ToolsAPI.IOTAProject.AddFile(string AFileName, bool IsUnitOrForm)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ToolsAPI.IOTAProject.AddFile(string fileName, string parentFile)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ToolsAPI.IOTAProject.AddFile(string fileName)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        bool ToolsAPI.IOTAProject.FileInProject(string fileName)
        {
            // Membership is whatever PlatformProjectX.Contains decides, including how fileName is
            // matched against its entries.
            return platformProject.Contains(fileName);
        }

        string ToolsAPI.IOTAProject.GetModuleFileName(int index)
        {
            // index goes straight into FilesAsList with no range check, so valid indexes are the
            // bounds of that list; for example, index 0 yields the FullName of the first entry.
            return platformProject.FilesAsList[index].FullName;
        }

        ToolsAPI.IOTAModuleInfo ToolsAPI.IOTAProject.GetModuleInfo(int index)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        event ToolsAPI.ModuleAddedRemovedEventHandler ToolsAPI.IOTAProject.ModuleAdded
        {
            add {throw new System.Exception("The method or operation is not implemented.");}
            remove {throw new System.Exception("The method or operation is not implemented.");}
        }

        int ToolsAPI.IOTAProject.ModuleCount
        {
            // Reports the same FileCount that IOTAModule.ModuleFileCount returns, so both counts
            // always agree.
            get { return platformProject.FileCount; }
        }

        event ToolsAPI.ModuleAddedRemovedEventHandler ToolsAPI.IOTAProject.ModuleRemoved
        {
            add {throw new System.Exception("The method or operation is not implemented.");}
            remove {throw new System.Exception("The method or operation is not implemented.");}
        }

        event ToolsAPI.ModuleRenamedEventHandler ToolsAPI.IOTAProject.ModuleRenamed
        {
            add {throw new System.Exception("The method or operation is not implemented.");}
            remove {throw new System.Exception("The method or operation is not implemented.");}
        }

        string ToolsAPI.IOTAProject.Personality
        {
            // The Delphi personality is reported for every project, whatever files it holds.
            get { return ToolsAPI.OTAIDEPersonalities.sDelphiPersonality;}
        }

        ToolsAPI.IOTAProjectBuilder ToolsAPI.IOTAProject.ProjectBuilder
        {
            get {throw new System.Exception("The method or operation is not implemented.");}
        }

        System.Guid ToolsAPI.IOTAProject.ProjectGUID
        {
            get {throw new System.Exception("The method or operation is not implemented.");}
        }

        ToolsAPI.IOTAProjectOptions ToolsAPI.IOTAProject.ProjectOptions
        {
            // The wrapped project itself is handed out as the options object, so option requests
            // reach PlatformProjectX directly rather than going through a copy.
            get { return platformProject; }
        }

        void ToolsAPI.IOTAProject.RemoveFile(string fileName)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ToolsAPI.IOTAProject.Rename(string OldFileName, string NewFileName)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        event ToolsAPI.RenameNotificationEventHandler ToolsAPI.IOTAModule.AfterRename
        {
            add {throw new System.Exception("The method or operation is not implemented.");}
            remove {throw new System.Exception("The method or operation is not implemented.");}
        }

        event EventHandler ToolsAPI.IOTAModule.AfterSave
        {
            add {throw new System.Exception("The method or operation is not implemented.");}
            remove {throw new System.Exception("The method or operation is not implemented.");}
        }

        string ToolsAPI.IOTAProject.CurrentConfiguration
        {
            // No configuration is tracked; every call returns the same empty string.
            get { return ""; }
        }

        string ToolsAPI.IOTAProject.CurrentPlatform
        {
            // Read on every call, so the value follows whatever XCompilerGlobals.Platform holds at
            // that moment and is shared by all instances.
            get { return XCompilerGlobals.Platform; }
        }

        /// <summary>
        /// Handlers are kept in a private backing event, so adding and removing subscribers
        /// succeeds without error.
        /// </summary>
        private event ToolsAPI.RenameNotificationEventHandler _beforeRename;
        event ToolsAPI.RenameNotificationEventHandler ToolsAPI.IOTAModule.BeforeRename
        {
            add {_beforeRename += value;}
            remove {_beforeRename -= value;}
        }

		/// <summary>
		/// Backing store for BeforeSave subscriptions, handled the same way as _beforeRename.
		/// </summary>
		private event EventHandler _beforeSave;
        event EventHandler ToolsAPI.IOTAModule.BeforeSave
        {
            add {_beforeSave += value;}
            remove {_beforeSave -= value;}
        }

        bool ToolsAPI.IOTAModule.Close(bool forceClosed)
        {
            // Nothing is released; the module reports that it closed on every call, whatever
            // forceClosed is.
            return true;
        }

        private event EventHandler _closed;
        event EventHandler ToolsAPI.IOTAModule.Closed
        {
            add {_closed += value;}
            remove {_closed -= value;}
        }

        global::Borland.Studio.ToolsAPI.IOTAEditor Borland.Studio.ToolsAPI.IOTAModule.CurrentEditor {
            // No editor is ever attached, so callers receive null.
            get { return null;}
        }

        string ToolsAPI.IOTAModule.FileName
        {
            // The module file name is the wrapped project's FullName. The setter discards its
            // value, so the name cannot be changed through this interface.
            get {return platformProject.FullName;}
            set {}
        }

        string ToolsAPI.IOTAModule.FileSystem
        {
            get {throw new System.Exception("The method or operation is not implemented.");}
            set {throw new System.Exception("The method or operation is not implemented.");}
        }

        ToolsAPI.IOTAModule ToolsAPI.IOTAModule.GetOwnerModule(int index)
        {
            // No owner modules exist, so every index yields null.
            return null;
        }

        void ToolsAPI.IOTAModule.MarkModified()
        {}

        /// <summary>
        /// Backing store for Modified subscriptions; MarkModified above does nothing with it.
        /// </summary>
        private event EventHandler _modified;
        event EventHandler ToolsAPI.IOTAModule.Modified
        {
            add {_modified += value;}
            remove {_modified -= value;}
        }

        /// <summary>
        /// Mirrors IOTAProject.ModuleCount.
        /// </summary>
        int ToolsAPI.IOTAModule.ModuleFileCount
        {
            get {return platformProject.FileCount;}
        }

        /// <summary>
        /// Returns null for any index, consistent with there being no editors.
        /// </summary>
        ToolsAPI.IOTAEditor ToolsAPI.IOTAModule.ModuleFileEditors(int index)
        {
            return null;
        }

        int ToolsAPI.IOTAModule.OwnerModuleCount
        {
            get {throw new System.Exception("The method or operation is not implemented.");}
        }

        event EventHandler ToolsAPI.IOTAModule.Renamed
        {
            add {throw new System.Exception("The method or operation is not implemented.");}
            remove {throw new System.Exception("The method or operation is not implemented.");}
        }

        bool ToolsAPI.IOTAModule.Save(bool changeName, bool forceSave)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ToolsAPI.IOTAModule.Show()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ToolsAPI.IOTAModule.ShowFileName(string fileName)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ToolsAPI.IOTAServiceProvider.AddService(System.Type serviceType, object serviceHandler)
        {
			// Indexer assignment replaces any handler already registered for the same type instead
			// of throwing on a duplicate.
			services[serviceType] = serviceHandler;
        }

        object ToolsAPI.IOTAServiceProvider.GetService(System.Type serviceType)
        {
			// An unregistered type yields null rather than an exception.
			return services[serviceType];
        }

        void ToolsAPI.IOTAServiceProvider.RemoveService(System.Type serviceType)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        IServiceContainer ToolsAPI.IOTAServiceProvider.ServiceContainer
        {
            get {throw new System.Exception("The method or operation is not implemented.");}
        }
    }
}

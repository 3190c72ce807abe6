/*
 * Exposes the projects held by XProjectHost as a ToolsAPI project group. ActiveProject,
 * ProjectCount and the indexer read XProjectHost on every call, so the group keeps no project
 * state of its own and always mirrors the host's current list. Each dependency query returns a
 * new, empty OTAProjectDependenciesList, and SetProjectDependencies discards what it is given, so
 * no dependency between projects is ever recorded. Adding, removing and changing the active
 * project are accepted and ignored.
 */
using ToolsAPI = Borland.Studio.ToolsAPI;
using System.ComponentModel.Design;
using System;

namespace Branetec.Modeling.GenDocCLI.ProjectX
{
    internal class OTAProjectGroup : ToolsAPI.IOTAProjectGroup, ToolsAPI.IOTAModule, ToolsAPI.IOTAServiceProvider, ToolsAPI.IOTAProjectGroupProjectDependencies
	{
        /// <summary>
        /// Internal, so only code in this assembly can create a group.
        /// </summary>
        internal OTAProjectGroup()
		{
        }

        /// <summary>
        /// The project list belongs to XProjectHost, so AddNewProject, AddExistingProject and
        /// RemoveProject leave it unchanged.
        /// </summary>
        void ToolsAPI.IOTAProjectGroup.AddNewProject() {}

		void ToolsAPI.IOTAProjectGroup.AddExistingProject() {}

        void ToolsAPI.IOTAProjectGroup.RemoveProject(ToolsAPI.IOTAProject project) { }

        ToolsAPI.IOTAProject ToolsAPI.IOTAProjectGroup.ActiveProject {
            // The setter ignores its value, so the active project can only change on
            // XProjectHost's side.
            get { return XProjectHost.ActiveProject; }
            set {}
        }

        int ToolsAPI.IOTAProjectGroup.ProjectCount {
			get { return XProjectHost.Projects.Count; }
		}

		ToolsAPI.IOTAProject ToolsAPI.IOTAProjectGroup.this[int index] {
			// index goes straight to XProjectHost.Projects, and the group returns that entry's
			// IOTAProject property; for example, index 0 gives the first host entry's IOTAProject.
			get { return XProjectHost.Projects[index].IOTAProject; }
		}

		event System.EventHandler ToolsAPI.IOTAModule.BeforeSave {
			add { throw new System.Exception("The method or operation is not implemented."); }
			remove { throw new System.Exception("The method or operation is not implemented."); }
		}

		event System.EventHandler ToolsAPI.IOTAModule.AfterSave {
			add { throw new System.Exception("The method or operation is not implemented."); }
			remove { throw new System.Exception("The method or operation is not implemented."); }
		}

		event System.EventHandler ToolsAPI.IOTAModule.Closed {
			add { throw new System.Exception("The method or operation is not implemented."); }
			remove { throw new System.Exception("The method or operation is not implemented."); }
		}

		event System.EventHandler ToolsAPI.IOTAModule.Modified {
			add { throw new System.Exception("The method or operation is not implemented."); }
			remove { throw new System.Exception("The method or operation is not implemented."); }
		}

		event System.EventHandler ToolsAPI.IOTAModule.Renamed {
			add { throw new System.Exception("The method or operation is not implemented."); }
			remove { throw new System.Exception("The method or operation is not implemented."); }
		}

		bool ToolsAPI.IOTAModule.Close(bool forceClosed) {
			throw new System.Exception("The method or operation is not implemented.");
		}

		bool ToolsAPI.IOTAModule.Save(bool changeName, bool forceSave) {
			throw new System.Exception("The method or operation is not implemented.");
		}

		string ToolsAPI.IOTAModule.FileName {
			get { throw new System.Exception("The method or operation is not implemented."); }
			set { throw new System.Exception("The method or operation is not implemented."); }
		}

		string ToolsAPI.IOTAModule.FileSystem {
			get { throw new System.Exception("The method or operation is not implemented."); }
			set { throw new System.Exception("The method or operation is not implemented."); }
		}

		int ToolsAPI.IOTAModule.ModuleFileCount {
			get { throw new System.Exception("The method or operation is not implemented."); }
		}

		ToolsAPI.IOTAEditor ToolsAPI.IOTAModule.ModuleFileEditors(int index) {
			throw new System.Exception("The method or operation is not implemented.");
		}

		ToolsAPI.IOTAEditor ToolsAPI.IOTAModule.CurrentEditor {
			get { throw new System.Exception("The method or operation is not implemented."); }
		}

		void ToolsAPI.IOTAModule.MarkModified() {
			throw new System.Exception("The method or operation is not implemented.");
		}

		int ToolsAPI.IOTAModule.OwnerModuleCount {
			get { throw new System.Exception("The method or operation is not implemented."); }
		}

		ToolsAPI.IOTAModule ToolsAPI.IOTAModule.GetOwnerModule(int index) {
			throw new System.Exception("The method or operation is not implemented.");
		}

		void ToolsAPI.IOTAModule.Show() {
			throw new System.Exception("The method or operation is not implemented.");
		}

		void ToolsAPI.IOTAModule.ShowFileName(string fileName) {
			throw new System.Exception("The method or operation is not implemented.");
		}

        event ToolsAPI.RenameNotificationEventHandler ToolsAPI.IOTAModule.BeforeRename {
			add { throw new System.Exception("The method or operation is not implemented."); }
			remove { throw new System.Exception("The method or operation is not implemented."); }
		}

        event ToolsAPI.RenameNotificationEventHandler ToolsAPI.IOTAModule.AfterRename {
			add { throw new System.Exception("The method or operation is not implemented."); }
			remove { throw new System.Exception("The method or operation is not implemented."); }
		}

		void ToolsAPI.IOTAServiceProvider.AddService(System.Type serviceType, object serviceHandler) {
			throw new System.Exception("The method or operation is not implemented.");
		}

		object ToolsAPI.IOTAServiceProvider.GetService(System.Type serviceType) {
			throw new System.Exception("The method or operation is not implemented.");
		}

		void ToolsAPI.IOTAServiceProvider.RemoveService(System.Type serviceType) {
			throw new System.Exception("The method or operation is not implemented.");
		}

		IServiceContainer ToolsAPI.IOTAServiceProvider.ServiceContainer {
			get { throw new System.Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// A new list is created on every call, so a caller can fill it through AddProject without
		/// affecting the group or other callers.
		/// </summary>
		ToolsAPI.IOTAProjectDependenciesList ToolsAPI.IOTAProjectGroupProjectDependencies.GetEmptyProjectDependenciesList() {
			return new OTAProjectDependenciesList();
		}

		ToolsAPI.IOTAProjectDependenciesList ToolsAPI.IOTAProjectGroupProjectDependencies.GetProjectDependencies(ToolsAPI.IOTAProject AProject) {
			// AProject is not consulted, so every project is reported as having no dependencies.
			return new OTAProjectDependenciesList();
		}

		ToolsAPI.IOTAProjectDependenciesList ToolsAPI.IOTAProjectGroupProjectDependencies.GetValidProjectDependencies(ToolsAPI.IOTAProject AProject) {
			// Returns an empty list for any project, so no other project is ever offered as a
			// valid dependency.
			return new OTAProjectDependenciesList();
		}

		/// <summary>
		/// Both arguments are ignored; a later GetProjectDependencies call for the same project
		/// still returns an empty list.
		/// </summary>
		void ToolsAPI.IOTAProjectGroupProjectDependencies.SetProjectDependencies(ToolsAPI.IOTAProject AProject, ToolsAPI.IOTAProjectDependenciesList ADependencies) { }
    }
}

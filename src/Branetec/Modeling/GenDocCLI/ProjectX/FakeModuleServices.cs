/*
 * Supplies the Tools API module-services interface to code running outside the IDE, and answers
 * only the two project queries by forwarding them to the static XProjectHost registry. Every other
 * member throws a plain Exception, so a caller that reaches one fails at once instead of getting
 * an empty result.
 */
namespace Branetec.Modeling.GenDocCLI.ProjectX {
    using System;
    using Borland.Studio.ToolsAPI;

    class FakeModuleServices: IOTAModuleServices {
        #region IOTAModuleServices Members

        /// <summary>
        /// No module state is held in this class, so this member and the other throwing members
        /// have nothing to act on.
        /// </summary>
        public bool CloseAll() {
            throw new Exception("The method or operation is not implemented.");
        }

        public IOTAModule CreateModule(IOTACreator Creator) {
            throw new Exception("The method or operation is not implemented.");
        }

        public IOTAModule CurrentModule {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IOTAModule FindModule(string fileName) {
            throw new Exception("The method or operation is not implemented.");
        }

        public int ModuleCount {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IOTAModule GetModule(int index) {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool NewModule() {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool SaveAll() {
            throw new Exception("The method or operation is not implemented.");
        }

        public IOTAProjectGroup MainProjectGroup {
            // Builds a new OTAProjectGroup on each read, so two reads never return the same
            // object.
            get { return XProjectHost.MainProjectGroup; }
        }

        public IOTAProject ActiveProject {
            // Resolves to the first project that XProjectHost.LoadProject registered. With none
            // loaded, the list index throws ArgumentOutOfRangeException.
            get { return XProjectHost.ActiveProject; }
        }

        public IOTAProject FindProjectFromFileNameEntry(string filename) {
            throw new Exception("The method or operation is not implemented.");
        }

        public IOTAModule OpenModule(string fileName) {
            throw new Exception("The method or operation is not implemented.");
        }

        public int AddFileSystem(IOTAFileSystem fileSystem) {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveFileSystem(int index) {
            throw new Exception("The method or operation is not implemented.");
        }

        public void GetNewModuleAndClassName(string Prefix, ref string unitIdent, ref string className, ref string fileName) {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}

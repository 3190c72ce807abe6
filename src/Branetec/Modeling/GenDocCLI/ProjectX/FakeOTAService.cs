/*
 * Stands in for the Tools API IDE service in the command-line host: only RootDirectory and
 * BinDirectory return values, and every other property throws a plain Exception. The events can be
 * subscribed to, but nothing in this class raises them.
 */
namespace Branetec.Modeling.GenDocCLI.ProjectX {
    using System;
    using Borland.Studio.ToolsAPI;
    
    class FakeOTAService : IOTAService {
        #region IOTAService Members

        public event BeforeCompileHandler BeforeCompile;

        public event AfterCompileHandler AfterCompile;

        public event FileNotificationHandler FileNotification;

        public string BaseRegistryKey {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string ProductIdentifier {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string ActiveDesignerType {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string RootDirectory {
            // A relative path, so consumers resolve it against the process's current working
            // directory at the moment they use it.
            get { return "."; }
        }

        public string BinDirectory {
            // Read afresh from the FolderGate singleton on each access rather than cached here.
            get { return FolderGate.GetInstance().GetExecutablePath(); }
        }

        public string TemplateDirectory {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string ApplicationDataDirectory {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string LocalApplicationDataDirectory {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IntPtr ParentHandle {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IOTAEnvironmentOptions EnvironmentOptions {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string IDEPreferredUILanguages {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Treated like the compile and file events: handlers are accepted but never raised here.
        /// </summary>
        public event System.EventHandler CacheCleared;

        #endregion
    }
}

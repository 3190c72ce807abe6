using System;
using System.IO;
using System.Text;
using VFS;

namespace Branetec.Modeling.GenDocCLI.ProjectX
{
    /*
     * PlatformFileX is a temporary class beforehand implementing PlatformFile interface.
     * Real PlatformFile implementation is highly dependent on ApplicationCore stuff, and will not be available until UML Core will be disintegrated into items which are platform agnostic.
     * Until then this class and its use in ProjectX stuff provides functionality enough to build project structures.
     */
    public class PlatformFileX : VFS.PlatformFile
    {
        private PlatformProjectX parentProject;
        private String fullPath;

        /// <summary>
        /// The file text is held only weakly. After a garbage collection it is re-read from disk
        /// with Encoding.Default on the next access, and the setter discards assigned text.
        /// </summary>
        private WeakReference textRef = new WeakReference(null);

        public PlatformFileX(PlatformProjectX parentProject, String fullPath)
        {
            this.parentProject = parentProject;
            this.fullPath = fullPath;
        }

        public string Text
        {
            get
            {
                String text = (String)textRef.Target;
                if (text == null)
                    textRef.Target = text = File.ReadAllText(this.fullPath, Encoding.Default);

                return text;
            }
            set
            {
            }
        }

        /// <summary>
        /// Remove does nothing, and Move always reports failure. Files can't be changed through
        /// this class.
        /// </summary>
        public void Remove()
        {
            
        }

        public bool Move(string newPath)
        {
            return false;
        }

        public bool IsSource
        {
            get
            {
                // The extension is compared case-insensitively. Only .cpp, .h, .pas and .dpr count
                // as source.
                switch (new FileInfo(this.FullName).Extension.ToLowerInvariant())
                {
                    case ".cpp":
                    case ".h":
                    case ".pas":
                    case ".dpr":
                        return true;
                }
                return false;
            }
        }

        public long TimeStamp
        {
            get
            {
                // A constant value that never reflects changes to the file on disk.
                return -3;
            }
        }

        public bool SingleByteEncoding
        {
            get
            {
                return false;
            }
        }

        public PlatformProject Project
        {
            get
            {
                return parentProject;
            }
        }

        public EntityKind Kind
        {
            get
            {
                return EntityKind.File;
            }
        }

        public string Name
        {
            get
            {
                // Derived from the full path on every call. The setter has no effect.
                return new FileInfo(this.FullName).Name;
            }
            set
            {
                //do nothing
            }
        }

        public PlatformEntity Parent
        {
            get
            {
                // Always null. The owning project is reachable through Project instead.
                return null;
            }
        }

        public string FullName
        {
            get
            {
                return this.fullPath;
            }
        }

        public String OldContent
        {
            get
            {
                // Always null. No earlier content is ever kept.
                return null;
            }
        }
    }
}

// Stand-in for the modeling engine's virtual file system (VFS): the project and file interfaces that ProjectX implements.
using System;

namespace VFS
{
    public enum EntityKind { File, Project }

    public interface PlatformReference { }
    public interface EntityListener { }

    public interface PlatformEntity
    {
        string Name { get; }
        string FullName { get; }
    }

    public interface PlatformFile : PlatformEntity
    {
        string Text { get; }
    }

    public interface PlatformProject : PlatformEntity
    {
        string Folder { get; }
        object GetService(Type serviceType);
    }
}

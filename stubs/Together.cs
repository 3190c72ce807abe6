// Stand-in for the Together modeling engine (Borland.Together.*): its service registry, IDE interop, configuration,
// licence access and the model that project support fills from the code model.
using System;
using System.Collections;
using System.Collections.Generic;
using Borland.SCI;
using Borland.Together.InternalAPI.IDEInterop;
using Borland.Together.InternalAPI.License;
using Borland.Together.OpenAPI3.IDECore.Project;
using Borland.Together.OpenAPI3.Model.Elements;

namespace Borland.Together.Core
{
    public interface IServiceProviderManager
    {
        void AddService(Type serviceType, object service);
        void Startup();
    }

    public static class TogetherCore
    {
        private static readonly ServiceProviderManager provider = new ServiceProviderManager();

        public static IServiceProvider GetServiceProvider()
        {
            return provider;
        }

        private class ServiceProviderManager : IServiceProvider, IServiceProviderManager
        {
            private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

            public object GetService(Type serviceType)
            {
                object service;
                return services.TryGetValue(serviceType, out service) ? service : null;
            }

            public void AddService(Type serviceType, object service)
            {
                services[serviceType] = service;
            }

            public void Startup()
            {
            }
        }
    }
}

namespace Borland.Together.Core.Plugin
{
    /// <summary>The engine's plug-in host: GenDocCLI loads no plug-ins.</summary>
    public static class PluginManager
    {
        public static void SetPluginsConfig(string fileName) { }
        public static void Start() { }
        public static void Launch() { }
    }
}

namespace Borland.Together.InternalAPI.Diagnostics
{
    public class GlobalLog
    {
        public static readonly GlobalLog Instance = new GlobalLog();

        public void TraceException(string category, object sender, Exception e, string message = null)
        {
        }
    }
}

namespace Borland.Together.InternalAPI.License
{
    public interface ILicenseManager
    {
        bool IsModelingEnabled();
    }

    public static class LicenseManagerAccess
    {
        public static ILicenseManager LicenseManager { get; set; }
    }
}

namespace Borland.Together.InternalAPI.IDEInterop
{
    public enum QuerySaveResult { QS_DidntSave }
    public enum QueryEditResult { QER_EditOK }
    public enum QueryEditFlags { }
    public enum QueryEditResultFlags { RF_Not_opened_in_editor }
    public enum SaveChanges { }

    public interface IIdeSolutionSpecific
    {
        bool CanBeSupportAdded(IIdeProject project);
    }

    public interface IIdeService
    {
        IIdeSolutionSpecific SolutionSpecific { get; }
        string GetSolutionPath();
    }

    public static class IdeService
    {
        public static IIdeService Instance
        {
            get { return (IIdeService)Core.TogetherCore.GetServiceProvider().GetService(typeof(IIdeService)); }
        }
    }

    public interface IIdeClientService
    {
        void ProjectAdded(IIdeProject project);
    }

    public static class ProjectManagerAccess
    {
        public static readonly IdeProjectManager Instance = new IdeProjectManager();
    }
}

namespace Borland.Together.OpenAPI3.IDECore
{
    public static class IdeCoreAccess
    {
        public static IdeProjectManager ProjectManager { get { return ProjectManagerAccess.Instance; } }
    }
}

namespace Borland.Together.OpenAPI3.IDECore.Project
{
    public interface ITGProject { }

    public interface IIdeProject
    {
        string Name { get; }
        string FullName { get; }
        SciProject GetSciProject(bool createIfNotExists);
    }

    public class IdeProjectGroup
    {
        internal readonly List<IIdeProject> Projects = new List<IIdeProject>();

        public IIdeProject GetProject(string name)
        {
            return Projects.Find(p => p.Name == name);
        }
    }

    /// <summary>The engine's project manager: adds model support (a Project entity) for the projects the IDE loaded.</summary>
    public class IdeProjectManager : IIdeClientService
    {
        public IdeProjectGroup IdeGroup { get; } = new IdeProjectGroup();
        public IdeProjectGroup SupportedGroup { get; } = new IdeProjectGroup();

        void IIdeClientService.ProjectAdded(IIdeProject project)
        {
            IdeGroup.Projects.Add(project);
        }

        public void AddProjectSupport(IIdeProject project)
        {
            if (!LicenseManagerAccess.LicenseManager.IsModelingEnabled() || !IdeService.Instance.SolutionSpecific.CanBeSupportAdded(project))
                return;
            Entity entity = new Entity("Project", project.Name);
            foreach (SciFile unit in project.GetSciProject(false).Files)
            {
                Entity package = entity.Add(new Entity("Package", unit.Name));
                foreach (SciElement c in unit.Classes)
                    package.Add(new Entity("Class", c.Name)).Properties["$ancestor"] = c.Ancestor;
            }
            ModelAccess.getInstance().Add(entity);
            SupportedGroup.Projects.Add(project);
        }

        public string GetLibrariesModelSupportFolderPath()
        {
            return string.Empty;
        }
    }
}

namespace Borland.Together.OpenAPI3.IDECore.Output
{
    public interface IIdeOutputPane
    {
        void OutputText(string sText);
    }

    public interface IIdeOutput
    {
        IIdeOutputPane DefaultPane { get; }
    }
}

namespace Borland.Together.OpenAPI3.IDECore.Progress
{
    public interface IIdeProgress { }
    public interface IIdeProgressIndicator { }
}

namespace Borland.Together.OpenAPI3.Config
{
    public enum PluginConfigDirectory { MODEL, PLUGIN_INSTALLATION, USER_MODEL, USER, MODULE_CONFIG, DOCGEN, PATTERN, QA, APPLICATION_USER }

    public interface IPluginConfig
    {
        string GetApplicationUserDirectory();
    }

    public static class PluginConfigAccess
    {
        public static IPluginConfig getInstance()
        {
            return (IPluginConfig)Core.TogetherCore.GetServiceProvider().GetService(typeof(IPluginConfig));
        }
    }

    public interface ITogetherConfigManager { }

    public interface IDesignerConfigItem
    {
        string Name { get; }
        object Value { get; set; }
    }

    public interface IDesignerConfig : IEnumerable
    {
        IDictionary<string, IDesignerConfigItem> Items { get; }
        void DeleteItem(string name);
        void Save();
    }

    /// <summary>The engine's designer configurations: GenDocCLI keeps none.</summary>
    public class DesignerConfigManagerAccess
    {
        public static readonly DesignerConfigManagerAccess Instance = new DesignerConfigManagerAccess();

        public IDesignerConfig GetConfig(string fileName) { return null; }
        public IDesignerConfig CreateConfig(string fileName, IDesignerConfig parent, string kind) { return null; }
        public void DeleteConfig(string fileName) { }
        public bool RenameConfig(string oldFileName, string newFileName) { return false; }
    }
}

namespace Borland.Together.OpenAPI3.Model
{
    public class EntityEnumeration
    {
        private readonly IEnumerator<Entity> entities;
        private bool more;

        internal EntityEnumeration(IEnumerable<Entity> entities)
        {
            this.entities = entities.GetEnumerator();
            more = this.entities.MoveNext();
        }

        public bool hasMoreElements() { return more; }

        public Entity next()
        {
            Entity current = entities.Current;
            more = entities.MoveNext();
            return current;
        }
    }

    /// <summary>The model: its root entities are the projects with model support.</summary>
    public class Model : Entity
    {
        internal Model() : base("Model", null) { }

        public EntityEnumeration childEntities()
        {
            return new EntityEnumeration(Children);
        }

        public Element findElement(string uin)
        {
            return null;
        }
    }
}

namespace Borland.Together.OpenAPI3.Model.Elements
{
    public class Element
    {
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        public string getPropertyValue(string name)
        {
            string value;
            return Properties.TryGetValue(name, out value) ? value : null;
        }
    }

    /// <summary>A model entity: "$metaclass" and "$name", with child entities.</summary>
    public class Entity : Element
    {
        internal readonly List<Entity> Children = new List<Entity>();

        internal Entity(string metaclass, string name)
        {
            Properties["$metaclass"] = metaclass;
            Properties["$name"] = name;
        }

        internal Entity Add(Entity child)
        {
            Children.Add(child);
            return child;
        }
    }

    public class Reference : Element
    {
        public Entity getEntity() { return null; }
    }

    public class ReferenceCollection : Element { }

    public static class ModelAccess
    {
        private static readonly OpenAPI3.Model.Model model = new OpenAPI3.Model.Model();

        public static OpenAPI3.Model.Model getInstance()
        {
            return model;
        }
    }
}

namespace Borland.Together.OpenAPI3.Model.Utils
{
    public static class ModelSearchHelper
    {
        public static Entity GetEntity(Element element)
        {
            return element as Entity;
        }

        public static Entity FindParentByMetaclass(Element element, string metaclass, bool includeSelf = false)
        {
            return null;
        }
    }
}

namespace Borland.Together.OpenAPI3.SCI
{
    public static class SciHelperAccess
    {
        public static readonly SciHelper SciHelper = new SciHelper();
    }

    public class SciHelper
    {
        public SciObject FindSciElement(Element element) { return null; }
        public SciProject FindSciProject(Element element) { return null; }
    }
}

namespace Borland.Together.UiAPI
{
    public delegate void MenuItemClickHandler(object sender, EventArgs e);
    public enum RootMenu { }
    public interface IToolWindow { }
}

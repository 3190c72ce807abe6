using Borland.Together.InternalAPI.IDEInterop;
using Borland.Together.OpenAPI3.IDECore.Project;


namespace Branetec.Modeling.GenDocCLI.Cardboard
{
  /// <summary>
  /// This Interface descibes a plugin anchor, that gets called, when
  /// a project was loaded of was created without model support.
  /// The plugin can decide to add modelsupport for this project and
  /// its solutions entirely, or partially based on configuration
  /// settings.
  /// It must follow the Singleton pattern
  /// </summary>
  internal class XSolutionSpecific : IIdeSolutionSpecific
  {
    private static XSolutionSpecific instance = null;
    public static XSolutionSpecific Instance
    {
      get
      {
        // Created on first access and reused afterwards, so all callers share one object.
        if (instance == null)
        {
          instance = new XSolutionSpecific();
        }
        return instance;
      }
    }
    /// <summary>
    /// Private so that Instance is the only way to get an object.
    /// </summary>
    private XSolutionSpecific()
    {
    }

    /// <summary>
    /// Nothing to do when support is added or removed.
    /// </summary>
    public void OnAddSupport()
    {
    }

    public void OnRemoveSupport()
    {
    }

    /// <summary>
    /// Accepts every project, including null, since the argument is never read.
    /// </summary>
    public bool CanBeSupportAdded(IIdeProject project)
    {
      return true;
    }

    public void OnAddProjectSupport(IIdeProject project)
    {
    }

    public void OnRemoveProjectSupport(IIdeProject project, bool markAsRemoved)
    {
    }
  }
}

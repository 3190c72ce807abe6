// Stand-in for the IDE's licence host (Borland.Studio.Interop): it grants no feature.
namespace Borland.Studio.Interop
{
    public interface ILicenseServices
    {
        bool CheckFeature(string featureId);
    }

    public interface IInteropHostApplication
    {
        ILicenseServices LicenseServices { get; }
    }

    public class InteropHostApplication : IInteropHostApplication, ILicenseServices
    {
        public static readonly IInteropHostApplication HostApplication = new InteropHostApplication();

        public ILicenseServices LicenseServices { get { return this; } }

        public bool CheckFeature(string featureId)
        {
            return false;
        }
    }
}

using Borland.Together.InternalAPI.License;
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using Borland.Studio.Interop;


namespace Branetec.Modeling.GenDocCLI.Cardboard
{
  public class XLicenseManagerImpl : ILicenseManager
  {
    #region ILicenseManager Members

     public bool IsModelingEnabled()
    {
      return true;
    }

    private const string REG_KEY_NAME  = @"Software\Borland\Borland.Studio.Together";
    bool DEBUG = true;
    bool DEBUG0 = false;
    string DESIGNDIAGRAMS = "DESIGNDIAGRAMS";
    string debugFileName = "";

    public bool IsFeatureAllowed(string featureId)
    {
      return true;
    }

    public bool CheckFeature(string featureId)
    {
      IInteropHostApplication host = InteropHostApplication.HostApplication;
      return host.LicenseServices.CheckFeature(featureId);
    }

    public bool IsDiagramAllowed(string metaclass)
    {

      // Special code for a debugging
      if (DEBUG) {
        try {
          using (var regkey = Registry.CurrentUser.OpenSubKey(REG_KEY_NAME)) {
            if (regkey != null) {
              debugFileName = (string)regkey.GetValue("debugFileName", null);
              Boolean.TryParse((string)regkey.GetValue("DEBUG0", ""), out DEBUG0);
              if (DEBUG0) {
                DESIGNDIAGRAMS = (string)regkey.GetValue("feature", "DESIGNDIAGRAMS");
              }
            }
          }
        } catch { }
      }

      bool result = true;
      // Special code for a debugging
      if (DEBUG0) {
        try {
          if (File.Exists(debugFileName)) {
            using (StreamWriter st = File.AppendText(debugFileName)) {
              st.WriteLine("Request of <" + metaclass + "> by DESIGNDIAGRAMS=" + DESIGNDIAGRAMS + " returned " + result);
            }
          }
        } catch { }
      }
      return result;
    }

    public string GetPatternList()
    {
      return "*"; // Show all
    }

    public string GetLicenseProperty(string propertyName)
    {
      return null;
    }

    public void RegisterLicense()
    {
    }

    public void RunLicenseManager()
    {
    }

    public void DoCheckOutBelise()
    {
    }

    public void DoCheckInFully()
    {
    }

    public bool IsCheckOutPossible()
    {
      return true;
    }

    public bool IsCheckInPossible()
    {
      return true;
    }

    public void CaptureLicense()
    {
    }

    public void ReleaseLicense()
    {
    }

    public bool IsValid()
    {
      return true;
    }

    public void CaptureLicense(string license_type)
    {
    }

    #endregion

    #region ILicenseManager Members

    public bool IsReleasePossible()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion
  }
}

/*
 * Looks up localized strings in the embedded resource set named GenDocCLI.gdcli using LocaleUtil's
 * culture, with overloads that fill the {0} and {1} placeholders through String.Format.
 */
namespace Branetec.Modeling.GenDocCLI.Resources {
	using System;
	using System.Resources;
	using System.Reflection;

    internal class DocResources {
		static ResourceManager rm;

		static DocResources() {
			rm = new ResourceManager("GenDocCLI.gdcli", Assembly.GetExecutingAssembly());
		}

		internal static string GetString(string key) {
            return rm.GetString(key, LocaleUtil.MyCultureInfo);
		}

		internal static string GetString(string key, string p1) {
			return String.Format (GetString(key),p1);
		}

		internal static string GetString(string key, string p1, string p2) {
			return String.Format (GetString(key),p1, p2);
		}
	}
}

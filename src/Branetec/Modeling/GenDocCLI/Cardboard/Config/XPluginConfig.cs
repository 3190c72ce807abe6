namespace Branetec.Modeling.GenDocCLI.Cardboard.Config
{
	/// <summary>
	/// Supplies the folder layout to the Together plugin API. Every path is built from FolderGate
	/// and joined with backslashes.
	/// </summary>
	public class XPluginConfig : Borland.Together.OpenAPI3.Config.IPluginConfig
	{
		private const string CONFIG_FOLDER = "Config";
		private const string MODEL_FOLDER = "TgModel";
		private const string MODULES_FOLDER = "Modules";
		private const string PATTERNS_FOLDER = "Patterns";
		private const string QA_FOLDER = "QA";
		private const string GENDOC_FOLDER = "GenDoc";

		public XPluginConfig()
		{
		}

		/// <summary>
		/// Returns the folder of the requested kind, without a trailing backslash.
		/// </summary>
		/// <param name="enKind"></param>
		/// <returns></returns>
		public string getDirectory(Borland.Together.OpenAPI3.Config.PluginConfigDirectory enKind)
		{
			string sPath = null;

			// Kinds not listed below fall through with a null path, and so does a null user folder
			// for USER_MODEL.
			switch(enKind)
			{
				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.MODEL:
					// MODEL resolves to the installation's Config folder, not to TgModel.
					sPath = (this.getDirectory(Borland.Together.OpenAPI3.Config.PluginConfigDirectory.PLUGIN_INSTALLATION) + "\\" + CONFIG_FOLDER);
					break;

				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.PLUGIN_INSTALLATION:
					sPath = GetInstallationDirectory();
					break;

				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.USER_MODEL:
					string sUserData = this.getDirectory(Borland.Together.OpenAPI3.Config.PluginConfigDirectory.USER);
					if (sUserData != null)
					{
						sPath = (sUserData + "\\" + MODEL_FOLDER);
					}
					break;

				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.MODULE_CONFIG:
					sPath = (this.getDirectory(Borland.Together.OpenAPI3.Config.PluginConfigDirectory.PLUGIN_INSTALLATION) + "\\" + MODULES_FOLDER);
					break;

				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.DOCGEN:
					// Template folders go through GetLocaleDirectory, which can return a path
					// ending in a backslash.
					sPath = this.GetLocaleDirectory((getTemplateDirectory() + "\\" + GENDOC_FOLDER));
					break;

				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.PATTERN:
					sPath = this.GetLocaleDirectory((getTemplateDirectory() + "\\" + PATTERNS_FOLDER));
					break;

				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.QA:
					sPath = this.GetLocaleDirectory((getTemplateDirectory() + "\\" + QA_FOLDER));
					break;

				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.USER:
				case Borland.Together.OpenAPI3.Config.PluginConfigDirectory.APPLICATION_USER:
					sPath = getUserDataDirectory();
					break;
			}

			// Trims one trailing backslash so every kind meets the contract above. This matters
			// for the locale folders, which always end in one.
			if ((sPath != null) && (sPath.EndsWith("\\")))
			{
				sPath = sPath.Substring(0, sPath.Length - 1);
			}

			return sPath;
		}

		public string GetInstallationDirectory()
		{
			return FolderGate.GetInstance().GetInstallationDirectory();
		}

		public string GetApplicationUserDirectory()
		{
			return getUserDataDirectory();
		}


		private static string getTemplateDirectory()
		{
			return FolderGate.GetInstance().TemplateDirectory;
		}

		/// <summary>
		/// Returns the application data folder.
		/// </summary>
		/// <returns></returns>
		public static string getUserDataDirectory()
		{
			return FolderGate.GetInstance().ApplicationDataDirectory;
		}
		
		public static string getIDEPreferredUILanguages()
		{
			return "en";
		}

		/// <summary>
		/// Returns the variant of the specified directory for a preferred language, if one exists.
		/// </summary>
		/// <param name="Directory"></param>
		/// <returns></returns>
		private string GetLocaleDirectory(string Directory)
		{
			// The language list is comma-separated and tried in order. It currently holds only
			// "en".
			string[] preferredLanguages = getIDEPreferredUILanguages().Split(new char[]{','});

			// Walks up from Directory, trying a language folder at each level. For "C:\T\GenDoc"
			// and "en" it tries "C:\T\GenDoc\en\", then "C:\T\en\GenDoc\".
			string theCurrentPath = Directory;
			string theTailEnd = "";
			while(theCurrentPath!="")
			{
				foreach(string preferredLanguage in preferredLanguages)
				{
					string newDirFromLang = theCurrentPath+"\\"+preferredLanguage+"\\"+theTailEnd;
					if(System.IO.Directory.Exists(newDirFromLang))
					{
						return newDirFromLang;
					}
				}
				{
					string oldPath = theCurrentPath;
					theCurrentPath = System.IO.Path.GetDirectoryName(oldPath);
					// Stops once there is no further parent to climb to.
					if(theCurrentPath==oldPath) // there is nowhere left to go..
						break;
					theTailEnd = System.IO.Path.GetFileName(oldPath)+"\\"+theTailEnd;
				}
			}
			return Directory; // couldn't find a prefd locale folder
		}
	}
}

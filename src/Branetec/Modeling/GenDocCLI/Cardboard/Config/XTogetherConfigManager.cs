namespace Branetec.Modeling.GenDocCLI.Cardboard.Config
{
	using System;
    using System.Collections.Generic;
	using System.IO;
    using System.Xml;
    using Borland.Studio.ToolsAPI;
    using Borland.Together.InternalAPI.Diagnostics;
    using Borland.Together.InternalAPI.IDEInterop;
    using Borland.Together.OpenAPI3.Config;
    using Borland.Together.OpenAPI3.IDECore.Project;
    using Borland.Together.OpenAPI3.Model.Elements;
    using Borland.Together.OpenAPI3.Model.Utils;

	/// <summary>
	/// Locates and creates designer configs. Solution, project and diagram configs live beside
	/// their file as "&lt;name&gt;_prjgroup", "_project" or "_diagram" plus ".tvsconfig". Each
	/// narrower config is created from the next wider one: diagram, then project, then solution,
	/// then default.
	/// </summary>
	public class XTogetherConfigManager : ITogetherConfigManager
	{
		/// <summary>
		/// Modified extension of configuration file since Together v2008R2 S18 and v7R3 HF3
		/// </summary>
		const string CONFIG_FILE_EXTENSION = ".tvsconfig";

		/// <summary>
		/// Old extension of configuration file until Together 2008 R2 S18 and TVS 7r3 HF3
		/// </summary>
		const string OLD_CONFIG_FILE_EXTENSION = ".config";

		/// <summary>
		/// Old extension of project configuration file until Together 2008 R2 S18 and TVS 7r3 HF3
		/// </summary>
		const string OLD_PROJECT_CONFIG_FILE_EXTENSION = ".prjconfig";
		
		/// <summary>
		/// Root node name in XML config files
		/// </summary>
		const string XmlRootNodeName = "TgConfig";

		/// <summary>
		/// Holds a full file name to default config, only TgNet.config is supported as default config. Lazy initialization.
		/// </summary>
		private string m_DefaultConfigFileName;

		private Dictionary<string, string> m_namedConfigs  = new Dictionary<string, string>();
		private Dictionary<string, string> m_ProjectFolderSupportMap = new Dictionary<string, string>();
		
		/// <summary>
		/// Returns the default configuration, creating it if it doesn't exist.
		/// </summary>
		public IDesignerConfig GetDefaultConfig()
		{
			try {
				// The file name is chosen once and cached. A user copy created later is not
				// noticed until a new instance is made.
				if (null == m_DefaultConfigFileName)
				{
					string userFolder = PluginConfigAccess.getInstance().GetApplicationUserDirectory();
					m_DefaultConfigFileName = Path.Combine(userFolder, "TgNet.config");
					if (!File.Exists(m_DefaultConfigFileName))
					{
						string path = FolderGate.GetInstance().GetExecutablePath();
						// Falls back to the Config folder under the executable path when the user
						// folder has no TgNet.config.
						m_DefaultConfigFileName = System.IO.Path.Combine(System.IO.Path.Combine(path, "Config"), "TgNet.config");
					}
				}
				
				IDesignerConfig config = DesignerConfigManagerAccess.Instance.GetConfig(m_DefaultConfigFileName);
				if (null == config)
				{
					config = DesignerConfigManagerAccess.Instance.CreateConfig(m_DefaultConfigFileName, null, "default");
				}

				return config;
			} catch (Exception e) {
				// Any failure is logged and the caller gets null.
				GlobalLog.Instance.TraceException("Config", this, e);
				return null;			
			}
		}


		//----------------------------------------------- 

		/// <summary>
		/// Returns a named configuration. If the configuration doesn't exist it is created with
		/// the supplied arguments.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public IDesignerConfig GetNamedConfig(string fileName)
		{
			// Named configs still use the old ".config" extension.
			string configFileName = fileName + OLD_CONFIG_FILE_EXTENSION;
			
			// cache input file name mapping out.. 
			string path = null;
			try {
				// The cache is keyed by the name as given, so names differing only in case get
				// separate entries.
				m_namedConfigs.TryGetValue(fileName, out path);
				if(null == path)
				{
					string userFolder = PluginConfigAccess.getInstance().GetApplicationUserDirectory();
					path = Path.Combine(userFolder, configFileName);
					if (!File.Exists(path))
					{
					    // The installed template is taken from the IDE bin folder, not from
					    // FolderGate. File.Copy throws if it is missing, which ends in the catch
					    // below.
					    string installFolder = BorlandIDE.OTAService.BinDirectory;				        
						string otherUserConfig = System.IO.Path.Combine(System.IO.Path.Combine(installFolder, "Config"), configFileName);
						// no user config yet, copy the installed one
						System.IO.File.Copy(otherUserConfig, path);
					}
				    // Added only after the copy succeeds, so a failed copy is retried on the next
				    // call.
				    m_namedConfigs.Add(fileName, path);
				}
				
				IDesignerConfig config = DesignerConfigManagerAccess.Instance.GetConfig(path);
				if (null == config)
				{
					config = DesignerConfigManagerAccess.Instance.CreateConfig(path, null, fileName);
				}
				
				return config;
			} 
			catch (Exception theException) {
				GlobalLog.Instance.TraceException("Config", this, theException);
				return null;			
			}
		}

		//----------------------------------------------- 

		/// <summary>
		/// Returns a configuraion for currently opened solution
		/// </summary>
		/// <returns></returns>
		public IDesignerConfig GetConfigForSolution()
		{
			IDesignerConfig retConfig = null;

			try
			{
				string strSolutionPath = IdeService.Instance.GetSolutionPath();

				// Without an open solution the result stays null.
				if (null != strSolutionPath)
				{
					string strConfigFileName = this.GetConfigFileForSolution();

					retConfig = DesignerConfigManagerAccess.Instance.GetConfig(strConfigFileName);				

					if (null == retConfig)
					{
						// Attempt to convert old solution config.
						try 
						{
							// Migration may move the old solution config onto strConfigFileName,
							// so the lookup is repeated afterwards.
							HandleOldSolutionAndProjectConfigs();

							retConfig = DesignerConfigManagerAccess.Instance.GetConfig(strConfigFileName);
						}
						catch (Exception excwp)
						{
							GlobalLog.Instance.TraceException("Config", this, excwp, "OLD CONFIG CONVERSION for solution is INCORRECT");
						}

						if (null == retConfig)
						{
							// A new solution config is based on the default config.
							retConfig = DesignerConfigManagerAccess.Instance.CreateConfig(strConfigFileName, this.GetDefaultConfig(), "solution");
						}
					}
				}
			}
			catch (Exception exc)
			{
				GlobalLog.Instance.TraceException("Config", this, exc, "CONFIG for solution is INCORRECT");
			}

			return retConfig;
		}

		//----------------------------------------------- 

		public string GetConfigFileForSolution()
		{
			string strConfigFileName = null;

			try
			{
				string strSolutionPath = IdeService.Instance.GetSolutionPath();

				if (null != strSolutionPath && !string.Empty.Equals (strSolutionPath))
				{
					string strSolutionDirectory	= Path.GetDirectoryName (strSolutionPath);
					string strSolution			= Path.GetFileNameWithoutExtension (strSolutionPath);

					// "C:\Work\App.groupproj" gives "C:\Work\App_prjgroup.tvsconfig".
					strConfigFileName = Path.ChangeExtension (Path.Combine (strSolutionDirectory, strSolution) + "_prjgroup", CONFIG_FILE_EXTENSION);
				}
			}
			catch (Exception exc)
			{
				GlobalLog.Instance.TraceException("Config", this, exc, "CONFIG for solution is INCORRECT");
			}

			return strConfigFileName;
		}

		//----------------------------------------------- 

		public string GetConfigFileForDiagram(string diagramUin)
		{
			// An uin that is not found, or not a ReferenceCollection, gives null.
			ReferenceCollection theDiagram = ModelAccess.getInstance().findElement(diagramUin) as ReferenceCollection;

			if (null != theDiagram)
			{
				string sDiagramFullFileName = theDiagram.getPropertyValue("$file");

				return this.GetConfigFileForDiagramFile(sDiagramFullFileName);
			}

			return null;
		}

		//----------------------------------------------- 

		public string GetConfigFileForDiagramFile(string diagramFileName)
		{
			string strPath = Path.GetDirectoryName (diagramFileName);
			string strFile			= Path.GetFileNameWithoutExtension(diagramFileName);

			// "D:\M\Main.dgm" gives "D:\M\Main_diagram.tvsconfig".
			return  Path.ChangeExtension (Path.Combine (strPath, strFile) + "_diagram", CONFIG_FILE_EXTENSION);
		}

		//-----------------------------------------------

		public IDesignerConfig GetConfigForProject(string projectName)
		{
            IDesignerConfig result = null;

            try
            {
                IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
                // Unknown projects share the solution config and get no file of their own.
                if (null == project)
                {
                    result = this.GetConfigForSolution();

                    return result;
                }

                string configFileName = this.GetConfigFileForProject(project);
                if (null == configFileName)
                {
                    result = this.GetConfigForSolution();

                    return result;
                }

                result = DesignerConfigManagerAccess.Instance.GetConfig(configFileName);

                if (null == result)
                {
                    // Migration runs first so a moved legacy file is already at configFileName
                    // when the config is created from the solution config.
                    this.HandleOldProjectConfig(projectName);

                    result = DesignerConfigManagerAccess.Instance.CreateConfig(configFileName, this.GetConfigForSolution(), "project");
                }
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("Config", this, exc, "CONFIG for project is INCORRECT");
            }

			return result;
		}

		//----------------------------------------------- 

		public IDesignerConfig GetConfigForDiagram(string diagramUin)
		{
			IDesignerConfig retConfig = null;

			// Any failure in this block, including a diagram without a Project parent, is logged
			// and yields null.
			try 
			{
				string strConfigFileName = this.GetConfigFileForDiagram (diagramUin);

				retConfig = DesignerConfigManagerAccess.Instance.GetConfig(strConfigFileName);

				if (null == retConfig)
				{
					this.HandleOldDiagramConfig(diagramUin);

					ReferenceCollection theDiagram = ModelAccess.getInstance().findElement(diagramUin) as ReferenceCollection; // specific to diagram
					Entity project = ModelSearchHelper.FindParentByMetaclass(theDiagram, "Project");
					string projectname = project.getPropertyValue("$name");

					IDesignerConfig config = this.GetConfigForProject(projectname);
					// Falls back to the solution config when the project config can't be had.
					if (null == config)
					{
						config = this.GetConfigForSolution();
					}

					retConfig = DesignerConfigManagerAccess.Instance.CreateConfig(strConfigFileName, config, "diagram");
				}
			}
			catch (Exception exc)
			{
				GlobalLog.Instance.TraceException("Config", this, exc, "CONFIG for diagram is INCORRECT");
			}

			return retConfig;
		}

		//----------------------------------------------- 

		public void RemoveConfigForProject(string projectName)
		{
			DesignerConfigManagerAccess.Instance.DeleteConfig(this.GetConfigFileForProject(ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName)));
		}

		//----------------------------------------------- 

		public void RemoveConfigForDiagram(string diagramUin)
		{
			DesignerConfigManagerAccess.Instance.DeleteConfig(this.GetConfigFileForDiagram(diagramUin));
		}

		//----------------------------------------------- 

		public void HandleOldSolutionAndProjectConfigs()
		{
			string strOldConfigFileName = null;

			try 
			{
				string strSolutionPath = IdeService.Instance.GetSolutionPath();

				if (null != strSolutionPath)
				{
					// old config
					strOldConfigFileName = Path.ChangeExtension (strSolutionPath, OLD_CONFIG_FILE_EXTENSION);

					if (File.Exists (strOldConfigFileName))
					{
						XmlDocument doc = new XmlDocument();
						doc.Load (strOldConfigFileName);
						// Only files whose root element is TgConfig are treated as old configs.
						if (XmlRootNodeName.CompareTo (doc.DocumentElement.Name) == 0)
						{						
							IDesignerConfig file = DesignerConfigManagerAccess.Instance.CreateConfig(strOldConfigFileName, null, "solution");

							// Matching items are collected first and deleted after the loop, so
							// the config is not changed while it is enumerated.
							List<IDesignerConfigItem> list = new List<IDesignerConfigItem>();
							foreach (IDesignerConfigItem item in file)
							{
								if (item.Name.StartsWith("General.ModelSupportRootFolder"))
								{
									list.Add(item);
									// A suffixed item maps a project name to its support folder.
									// "General.ModelSupportRootFolder.App" gives key "App". The
									// bare item is dropped without a mapping.
									if (item.Name.Length > "General.ModelSupportRootFolder".Length)
									{
										string key = item.Name.Substring("General.ModelSupportRootFolder".Length + 1);
										// Dictionary.Add throws on a key already present, which
										// stops this whole conversion in the catch below.
										m_ProjectFolderSupportMap.Add(key, (string)item.Value); 
									}
								}
							}

							foreach (IDesignerConfigItem item in list)
							{
								file.DeleteItem(item.Name);
							}
		
							file.Save();

							// release config file
							DesignerConfigManagerAccess.Instance.DeleteConfig(strOldConfigFileName);

							string strNewConfigFileName = GetConfigFileForSolution();

							// An existing new-format file wins and the old one is discarded, never
							// overwritten.
							if(File.Exists(strNewConfigFileName))
							{
								File.Delete(strOldConfigFileName);
							}
							else
							{
								File.Move(strOldConfigFileName, strNewConfigFileName);
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				GlobalLog.Instance.TraceException("Config", this, exc, "CONFIG for solution is INCORRECT");
			}
		}

		//----------------------------------------------- 

		public string GetConfigFileForProject(IIdeProject project)
		{
			string strConfigFileName = null;

			if (null != project)
			{
				string strProjectDirectory = Path.GetDirectoryName (project.FullName);
				// Built from project.Name, not the project file name. "C:\P\App.dproj" with Name
				// "App" gives "C:\P\App_project.tvsconfig".
				strConfigFileName = Path.ChangeExtension (Path.Combine (strProjectDirectory, project.Name) + "_project", CONFIG_FILE_EXTENSION);
			}

			return strConfigFileName;
		}

		//----------------------------------------------- 

		public string GetConfigFileForProject(String ProjectFullPath)
		{
			string strConfigFileName = null;

			string strProjectDirectory = Path.GetDirectoryName (ProjectFullPath);
			string strProject			= Path.GetFileNameWithoutExtension (ProjectFullPath);

			strConfigFileName = Path.ChangeExtension (
				Path.Combine (strProjectDirectory, strProject) + "_project", CONFIG_FILE_EXTENSION);

			return strConfigFileName;
		}



		/// <summary>
		///	Upgrades project config if there exists old project configuration
		/// </summary>
		private void HandleOldProjectConfig(string ProjectName)
		{
			try 
			{
				IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(ProjectName);

				if (null != project)
				{
					string strProjDir  = Path.GetDirectoryName(project.FullName);
					string strOldConfigPath = null;
					string new_ModelRootFolder = null;
					// A folder recorded by solution migration takes precedence. Otherwise
					// "ModelSupport" is tried, then "ModelSupport_<project>".
					if(!m_ProjectFolderSupportMap.TryGetValue(ProjectName, out new_ModelRootFolder))
					{
						//1. Default support folder is set up to "ModelSupport"
						strOldConfigPath = Path.Combine(strProjDir, "ModelSupport");

						//2. Check if it's not setup to "ModelSupport_ProjectName"
						if (!Directory.Exists(strOldConfigPath))
						{
							strOldConfigPath = Path.Combine(strProjDir, "ModelSupport_" + ProjectName);
						}
					}
					else
					{
						strOldConfigPath = Path.Combine(strProjDir, new_ModelRootFolder);
						// Consumed once, so the recorded folder is applied to one project config
						// only.
						m_ProjectFolderSupportMap.Remove(ProjectName);
					}

					string strOldConfigFile = Path.Combine(strOldConfigPath, ProjectName + OLD_PROJECT_CONFIG_FILE_EXTENSION);
					
					if(File.Exists(strOldConfigFile))
					{
						string strNewConfigFileName = GetConfigFileForProject(project);

						if(File.Exists(strNewConfigFileName))
						{
							File.Delete(strOldConfigFile);
						}
						else
						{
							File.Move(strOldConfigFile, strNewConfigFileName);
						}
					}

					// Carries the custom support folder into the new project config, then releases
					// it.
					if(!string.IsNullOrEmpty(new_ModelRootFolder))
					{
						string strNewConfigFileName = GetConfigFileForProject(project);
						IDesignerConfig file = DesignerConfigManagerAccess.Instance.CreateConfig(strNewConfigFileName, GetConfigForSolution(), "project");
						file.Items["General.ModelSupportRootFolder"].Value = new_ModelRootFolder;

						file.Save();

						// release config file
						DesignerConfigManagerAccess.Instance.DeleteConfig(strNewConfigFileName);
					}
				}
			}
			catch(Exception exc)
			{
				GlobalLog.Instance.TraceException("Config", this, exc, "CONFIG for project is INCORRECT");
			}
		}

		private void HandleOldDiagramConfig(string DiagramUin)
		{
			try
			{
				ReferenceCollection theDiagram = ModelAccess.getInstance().findElement(DiagramUin) as ReferenceCollection; // specific to diagram
				if (null != theDiagram)
				{
					string diagramFileName = theDiagram.getPropertyValue("$file");

					// The old diagram config sits beside the diagram file, with its extension
					// replaced by ".config".
					string strOldConfigPath = Path.ChangeExtension(diagramFileName, OLD_CONFIG_FILE_EXTENSION);
					if (File.Exists(strOldConfigPath))
					{
						string strNewConfigFileName = GetConfigFileForDiagram(DiagramUin);
						if(File.Exists(strNewConfigFileName))
						{
							File.Delete(strOldConfigPath);
						}
						else
						{
							File.Move(strOldConfigPath, strNewConfigFileName);
						}
					}
				}
			}
			catch (Exception exc)
			{
				GlobalLog.Instance.TraceException("Config", this, exc, "CONFIG for diagram is INCORRECT");
			}
		}

		public bool RenameConfig(string OldConfigFileName, string NewConfigFileName)
		{
			return DesignerConfigManagerAccess.Instance.RenameConfig(OldConfigFileName, NewConfigFileName);
		}



	}
}

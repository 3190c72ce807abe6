/*
 * Exports documentation for each top-level model entity whose name matches a loaded project, and
 * skips the other entities. For each project it picks the output folder (the -o path, or <project
 * folder>\out\doc), builds a DocOptionnik, applies the no-navigation and no-diagrams flags,
 * creates the folder and runs DocRunner. The first failure stops the loop and returns false, and
 * output already written for earlier projects stays. When -o is given, every project writes into
 * the same folder.
 */
using System;
using System.IO;

using Borland.Together.OpenAPI3.Model;
using Borland.Together.OpenAPI3.Model.Elements;

using Borland.Together.GenDoc;
using Branetec.Modeling.GenDocCLI.GenDoc;
using Branetec.Modeling.GenDocCLI.ProjectX;
using Branetec.Modeling.GenDocCLI.Resources;

namespace Branetec.Modeling.GenDocCLI
{
    class ModelExporter
    {
        private CliOptions options;
        public ModelExporter(CliOptions options)
        {
            this.options = options;
        }

        /// <summary>
        /// Main export method
        /// </summary>
        /// <param name="outputPath">Path to output directory</param>
        ///<returns>true if export went fine, false otherwise</returns>
        public bool export(String outputPath)
        {

            Model model = ModelAccess.getInstance();
            EntityEnumeration it = model.childEntities(); 
            while (it.hasMoreElements())
            {
                Entity entity = it.next();
                
                // The entity's "$name" property is matched against the loaded projects. A null
                // result means the entity is not one of them.
                VFS.PlatformProject project = XProjectHost.GetProject(entity.getPropertyValue("$name"));
                if (project == null)
                    continue; //this is non managed project - its designtime package or some indirect dependency, skip it

                // A null or empty outputPath gives, for example, C:\proj\out\doc for a project in
                // C:\proj.
                String projectOutputPath = ((outputPath == null) || (outputPath == String.Empty)) ? project.Folder + Path.DirectorySeparatorChar + "out" + Path.DirectorySeparatorChar + "doc" : outputPath;
                DocOptionnik optioner;
                try
                {
                    // Any exception from building the options is reported as an output folder
                    // error.
                    optioner = new DocOptionnik(entity, projectOutputPath);
                }
                catch (Exception)
                {
                    Console.Error.WriteLine(DocResources.GetString("output_folder_error", projectOutputPath));
                    return false;
                }

                if (options.isSet(OptionNames.NO_NAV))
                {
                    optioner.Navigation = false;
                }

                if (options.isSet(OptionNames.NO_DIAGRAMS))
                {
                    optioner.GenerateImages = false;
                }


                // An existing folder is reused with its contents kept. A folder that cannot be
                // created is reported separately below.
                if (prepareOutputPath(projectOutputPath))
                {
                    try
                    {
                        new DocRunner(optioner, new DocTracenik()).execute();
                    }
                    catch (Exception)
                    {
                        // The message is formatted with the entity's name, and the exception's own
                        // details are not printed.
                        Console.Error.WriteLine(DocResources.GetString("project_export_fail"), entity.getPropertyValue("$name"));

                        return false;
                    }
                   
                }
                else
                {
                    Console.Error.WriteLine(DocResources.GetString("output_folder_fail"), projectOutputPath);
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Returns true when the directory exists or was just created, and turns any exception into
        /// false.
        /// </summary>
        private Boolean prepareOutputPath(String path)
        {

            try
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}

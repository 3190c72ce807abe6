/*
 * Command-line entry point that generates documentation for a project model. It parses the
 * arguments, sets environment defaults, registers replacement IDE services and loads the project
 * with an optional build configuration. It then starts the service and plugin host, registers
 * every loaded project with the model and the IDE project manager, and hands the export to
 * ModelExporter. The process exits with 0 on success and 1 on any failure. Caches are cleared and
 * the projects are removed from the model before the process exits.
 */
using System;
using System.ComponentModel.Design;
using System.IO;

using Borland.SCI;
using Borland.SCI.Impl;
using Borland.Studio.Delphi;
using Borland.Studio.ToolsAPI;
using Borland.Studio.ToolsAPI.Impl;
using Borland.Together.InternalAPI.IDEInterop;
using Borland.Together.InternalAPI;
using Borland.Together.InternalAPI.License;
using Borland.Together.OpenAPI3.Model.Elements;
using Borland.Together.OpenAPI3.Model.Utils;
using Borland.Together.OpenAPI3.Model;
using Borland.Together.OpenAPI3.IDECore.Output;
using Borland.Together.OpenAPI3.IDECore.Progress;
using Borland.Together.OpenAPI3.IDECore;
using Borland.Together.OpenAPI3.IDECore.Project;
using Borland.Together.OpenAPI3.Config;

using Borland.Together.Core;
using Borland.Together.Core.Plugin;
using Borland.Together.GenDoc;

using VFS;

using Branetec.Modeling.GenDocCLI.Cardboard;
using Branetec.Modeling.GenDocCLI.Cardboard.Config;
using Branetec.Modeling.GenDocCLI.ProjectX;
using Branetec.Modeling.GenDocCLI.GenDoc;
using System.Windows.Forms;
using Branetec.Modeling.GenDocCLI.Resources;


namespace Branetec.Modeling.GenDocCLI
{
    class GenDocCLI
    {
        /// <summary>
        /// Holds the first System.TObject class found across the loaded projects, and stays null if
        /// no project contains it.
        /// </summary>
        SciElement systemObject = null;


        /// <summary>
        /// Any escaped exception sets exit code 1. Assembly or native DLL load failures print the
        /// localized help naming the missing file; only FileNotFoundException supplies a name, and
        /// the others show "unknown resource". Every other exception prints just its message.
        /// Environment.Exit calls inside run end the process without passing through here.
        /// </summary>
        static void Main(String[] argv)
        {
            try
            {
                new GenDocCLI().run(argv);
            }
            catch (Exception e)
            {
                Environment.ExitCode = 1;
                if (!(e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException || e is DllNotFoundException))
                {
                    Console.Error.WriteLine(e.Message);
                    return;
                }
                string resourceName = "unknown resource";
                if (e is FileNotFoundException)
                {
                    resourceName = (e as FileNotFoundException).FileName;
                }
                // The resource text holds tabs as the two characters "\t", so they are swapped for
                // real tab characters before printing.
                Console.WriteLine(DocResources.GetString("dll_fail_help", FolderGate.GetInstance().GetExecutableName(), resourceName).Replace("\\t", "\t"));
            }
        }

        public GenDocCLI()
        {
        }

        private void run(String[] argv)
        {
            String appName = FolderGate.GetInstance().GetExecutableName();

            // With no arguments the brief help is printed and the process exits with 0.
            if (argv.Length < 1)
            {
                Console.WriteLine(DocResources.GetString("brief_help", appName).Replace("\\t", "\t"));
                Environment.Exit(0);
            }

            // Option specification handed to CliOptions. "o", "v" and the empty key are read
            // directly below, and the rest through OptionNames.
            const String availableArgumentTypes = "D:s;I:s;U:s;A:s;o:s;v:b;" + "h:b;help:b;" +
                                                 "without-diagrams:b;without-navigation:b;" +
                                                 "quiet:b;q:b;" +
                                                 "build-config:s;";

            CliOptions options = new CliOptions(argv, availableArgumentTypes);
            options.parse();

            // Unrecognized arguments are only reported, and the run carries on.
            foreach (String s in options[CliOptions.ERROR])
            {
                Console.Error.WriteLine(DocResources.GetString("unknown_argument", s));
            }

            if (options.isSet(OptionNames.HELP, OptionNames.HELP_S))
            {
                String s = DocResources.GetString("full_help", appName);
                Console.WriteLine(s.Replace("\\t", "\t"));
                Environment.Exit(0);
            }

            String projectFileName = null;
            // The empty key is read as the positional arguments. The first one names the project
            // file and any others are ignored.
            if (options[String.Empty].Length > 0)
            {
                projectFileName = options[String.Empty][0];
            }
            else
            {
                Console.Error.WriteLine(DocResources.GetString("cli_syntax_error"));
                Environment.Exit(1);
            }

            // Environment defaults are set before compiler initialization and project loading, so
            // BDSLIB and PLATFORM are available to them.
            FolderGate.GetInstance().probeEnvironment();
            Externs.CompilerInit0();
            // A fresh service container receives the Fake* implementations of the tools API
            // interfaces before IDE registration runs.
            BorlandIDE.Services = new ServiceContainer();
            BorlandIDE.AddService(typeof(IOTAModuleHandlerGauntletService), new FakeModuleHandlerGauntletService());
            BorlandIDE.AddService(typeof(IOTAModuleServices), new FakeModuleServices());
            BorlandIDE.AddService(typeof(IOTATimerServices), new FakeTimerServices());
            BorlandIDE.AddService(typeof(IOTAVirtualFileService), new FakeVirtualFileService());
            BorlandIDE.AddService(typeof(IOTAService), new FakeOTAService());
            Intialize.IDERegister();

            String resourceIdentifier;
            // LoadProject signals failure by returning null. It may also give a resource
            // identifier for a more specific message, which is printed before the generic one.
            if (XProjectHost.LoadProject(projectFileName, options.getValue(OptionNames.BUILD_CONFIG), out resourceIdentifier) == null)
            {
                if (resourceIdentifier != null) Console.Error.WriteLine(DocResources.GetString(resourceIdentifier));
                Console.Error.WriteLine(DocResources.GetString("project_load_fail", projectFileName));
                Environment.Exit(1);
            }

            // The compiler globals are built from the options and the first loaded project only,
            // then installed globally.
            XCompilerGlobals cg = new XCompilerGlobals(options, XProjectHost.Projects[0]);
            Borland.Delphi.Compiler.CompilerGlobalsInstance = cg;

            string outputPath = null;
            if (options["o"].Length > 0)
            {
                outputPath = options["o"][0];
            }

            // Runs after the compiler globals are set and before the project loop, so
            // SciModelImpl.Init has run before AddProject is called below.
            bootstrap(options);

            // Verbose output covers the first project's first configuration and the search paths.
            // outputPath is printed as is and may be null.
            if (options.isSet("v"))
            {
                Console.Out.WriteLine(DocResources.GetString("verbose_using_config", ((IOTAProjectOptionsConfigurations)XProjectHost.Projects[0]).GetConfiguration(0).GetValue("Config")));
                Console.Out.WriteLine(DocResources.GetString("verbose_unitpath"), cg.getUnitSearchPath());
                Console.Out.WriteLine(DocResources.GetString("verbose_includepath"), cg.getIncludePath());
                Console.Out.WriteLine(DocResources.GetString("verbose_defines"), cg.getDefines());
                Console.Out.WriteLine(DocResources.GetString("verbose_aliases"), cg.getAliases());
                Console.Out.WriteLine(DocResources.GetString("created_output"), outputPath);
                Console.Out.WriteLine();
            }


            //projects loaded, init project manager with platform projects
            XProjectHost.Projects.ForEach(pp =>
            {
                // Each project gets a SciProject that is linked back to it, is announced to the
                // project manager, and is searched for System.TObject.
                SciProject sp = SciModelImpl.Instance.AddProject(pp);
                pp.setSciProject(sp);
                ((IIdeClientService)ProjectManagerAccess.Instance).ProjectAdded(pp);
                ProjectManagerAccess.Instance.AddProjectSupport(pp);
                checkSystemUnit(sp);
            });

            // A missing System.TObject is reported, but the export still runs.
            if (systemObject == null)
            {
                Console.Error.WriteLine(DocResources.GetString("no_system_unit"));
            }

            bool success = true;

            // load uml model from projects, export it
            ModelExporter exp = new ModelExporter(options);
            // The exporter's result alone decides the exit code below.
            success = exp.export(outputPath);


            // The loop variable is unused, so the same two cache-clearing calls run once per model
            // project.
            foreach (SciProject p in SciModelAccess.Model.Projects())
            {
                Externs.ClearPackageCache();
                Externs.ClearUnitCache();
            }
            
            XProjectHost.Projects.ForEach(pp => SciModelImpl.Instance.RemoveProject(pp));

            Environment.Exit(success ? 0 : 1);

        }

        /// <summary>
        /// Registers the X* service implementations and a license manager, then names the plugin
        /// config file. Only after that does it start services, start the plugin manager,
        /// initialize the model and launch the plugins, in that order. Either the q or the quiet
        /// flag makes the output service quiet.
        /// </summary>
        private void bootstrap(CliOptions options)
        {
            IServiceProviderManager spm = (IServiceProviderManager)Borland.Together.Core.TogetherCore.GetServiceProvider();
            spm.AddService(typeof(IIdeService), new XIdeServiceImpl());
            spm.AddService(typeof(ITogetherConfigManager), new XTogetherConfigManager());
            spm.AddService(typeof(IPluginConfig), new XPluginConfig());
            spm.AddService(typeof(IIdeOutput), new XIdeOutputService(options.isSet(OptionNames.QUIET_S, OptionNames.QUIET)));
            spm.AddService(typeof(IIdeProgressIndicator), new XIdeProgressIndicator());
            LicenseManagerAccess.LicenseManager = new XLicenseManagerImpl();
            Borland.Together.Core.Plugin.PluginManager.SetPluginsConfig("GenDocPlugins.config");
            spm.Startup();
            PluginManager.Start();
            SciModelImpl.Init();
            PluginManager.Launch();
        }

        /// <summary>
        /// Keeps the first match. Once one is set, later projects are not searched.
        /// </summary>
        private void checkSystemUnit(SciProject p)
        {
            if (this.systemObject == null)
            {
                this.systemObject = p.FindClass("System.TObject", true);
            }
        }
    }
}

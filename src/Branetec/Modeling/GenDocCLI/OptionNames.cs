namespace Branetec.Modeling.GenDocCLI {
    using Borland.Studio.ToolsAPI;
    using Branetec.Modeling.GenDocCLI.ProjectX;
	using Branetec.Modeling.GenDocCLI.Resources;

    struct OptionNames {
        public const string
            HELP = "help", HELP_S = "h",
            HTML = "html",
            XML = "xml",
            BUILD_CONFIG = "build-config",
            QUIET = "quiet", QUIET_S = "q",
            NO_NAV = "without-navigation",
            NO_DIAGRAMS = "without-diagrams";
    }
}

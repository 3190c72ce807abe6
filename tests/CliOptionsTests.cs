using Branetec.Modeling.GenDocCLI;
using Xunit;

namespace GenDocCLI.Tests
{
    /// <summary>The command line rules that every job rests on, with the templates that GenDocCLI.run gives.</summary>
    public class CliOptionsTests
    {
        static CliOptions parse(params string[] argv)
        {
            // Options marked ":s" take a value and those marked ":b" are flags. Names longer than
            // one letter are given with "--", as the tests below use them.
            CliOptions options = new CliOptions(argv, "D:s;I:s;U:s;A:s;o:s;v:b;h:b;help:b;without-diagrams:b;without-navigation:b;quiet:b;q:b;build-config:s;");
            options.parse();
            return options;
        }

        [Fact]
        public void ShortOptionsTakeTheirValueJoinedOrApart()
        {
            // A repeated option collects its values in order. A semicolon stays inside one value,
            // so "-UA;B" is the single value "A;B", not two.
            CliOptions options = parse("-DFOO", "-D", "BAR", "-o", "doc", "-UA;B", "Demo.dproj");
            Assert.Equal(new[] { "FOO", "BAR" }, options["D"]);
            Assert.Equal("doc", options.getValue("o"));
            Assert.Equal(new[] { "A;B" }, options["U"]);
            // Bare arguments collect under the empty key.
            Assert.Equal(new[] { "Demo.dproj" }, options[string.Empty]);
        }

        [Fact]
        public void ValueIsNotTakenFromTheNextOption()
        {
            // A value option followed by another option gets an empty value rather than swallowing
            // "-q" as its value.
            CliOptions options = parse("-o", "-q", "Demo.dproj");
            Assert.Equal("", options.getValue("o"));
            Assert.True(options.isSet("q", "quiet"));
            Assert.Equal("Demo.dproj", options[string.Empty][0]);
        }

        [Fact]
        public void LongOptionsTakeTheirValueAfterAnEqualsSignOrApart()
        {
            Assert.Equal("Release", parse("--build-config=Release").getValue("build-config"));
            Assert.Equal("Release", parse("--build-config", "Release").getValue("build-config"));
            Assert.True(parse("--quiet").isSet("q", "quiet"));
        }

        [Fact]
        public void UnknownOptionsAreErrorsAndTheFirstBareArgumentIsTheProject()
        {
            // Unknown options collect under ERROR in the order given. "--helpme" must not match
            // "help" as a prefix, and options after the project are still parsed.
            CliOptions options = parse("--helpme", "-x", "One.dproj", "Two.dproj", "--without-diagrams");
            Assert.Equal(new[] { "--helpme", "-x" }, options[CliOptions.ERROR]);
            Assert.False(options.isSet("help", "h"));
            Assert.Equal("One.dproj", options[string.Empty][0]);
            Assert.True(options.isSet("without-diagrams"));
            Assert.False(options.isSet("without-navigation"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Branetec.Modeling.GenDocCLI {
  /// <summary>
  /// Decodes command line options
  /// </summary>
  public class CliOptions {

    public const string ERROR = "-error-";

    private string[] argv;
    private Dictionary<string, string[]> parsed;
    private List<OptionHandler> optionHandlers = new List<OptionHandler>();

    #region Constructor

    /// <summary>
    /// Execute cmdline for specified options, format:
    /// filename[&/][options-list]
    /// </summary>
    /// <param name="argv">command line parameters</param>
    /// <param name="templates">options templates, NAME:<[s|i|b]>;</param>
    public CliOptions(string[] argv, string templates) {
      this.argv = argv;

      foreach (string template in templates.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
        try {
          string[] t = template.Split(new char[] { ':' });
          OptionHandler oh = null;
          switch (t[1]) {
          case "s":
            oh = new StringOH(t[0]);
            break;
          case "i":
            oh = new IntegerOH(t[0]);
            break;
          case "b":
            oh = new BooleanOH(t[0]);
            break;
          }

          if (oh != null)
            optionHandlers.Add(oh);
        } catch { }
      }

      // Add last handler, which check terminal params (not related to options)
      optionHandlers.Add(new TerminalHandler());
    }
    #endregion
    #region public methods

    public bool parse() {
      if (parsed != null)
        return true;
      parsed = new Dictionary<string, string[]>();

      for (int i = 0; i < argv.Length;) {
        string arg2 = (i + 1) < argv.Length ? argv[i + 1] : string.Empty;
        foreach (OptionHandler oh in optionHandlers) {
          int shift = oh.handle(argv[i], arg2);
          if (shift != 0) { // Success
            if (oh.Result != null)
              appendParsed(oh.OptionName, oh.Result);
            else
              appendParsed(CliOptions.ERROR, argv[i]);
            i += shift;
            break;
          }
        }
      }

      return true;
    }

    private void appendParsed(string optionName, string value) {
      if (!parsed.ContainsKey(optionName)) {
        parsed[optionName] = new string[] { value };
      } else {
        string[] n = parsed[optionName];
        Array.Resize<string>(ref n, n.Length + 1);
        n[n.Length - 1] = value;
        parsed[optionName] = n;
      }
    }

    /// <summary>
    /// Returns result option value(s) 
    /// </summary>
    /// <param name="key">option name</param>
    /// <returns>array of value</returns>
    public string[] this[string key] {
      get {
        return parsed.ContainsKey(key) ? parsed[key] : new string[] {};
      }
    }

    /// <summary>
    /// Retrieves option value if exists
    /// </summary>
    /// <param name="key">option name</param>
    /// <returns>option value or null if none</returns>
    public string getValue(string key) {
      string[] result = this[key];
      return result.Length > 0 ? result[0].TrimStart("=".ToCharArray()) : null;
    }

    /// <summary>
    /// Retrieves option name/value pairs if exists
    /// </summary>
    /// <param name="key">option name</param>
    /// <returns>list of name(=value)</returns>
    public string[] getValues(string key) {
      string[] result = this[key];
      string[] rhs = new string[result.Length];

      int j = 0;
      foreach (string s in result)
        rhs[j++] = s.TrimStart("=".ToCharArray());
      return rhs;
    }

    public bool isSet(string key) {
      return this[key].Length > 0;
    }

    public bool isSet(string key, string otherKey) {
      return isSet(key) || isSet(otherKey);
    }

    #region Utility methods

    private static string prefix(string s) {
      if (s.Length > 0 && s[0] == '$')
        return @"\" + s;
      else
        return s;
    }
    #endregion

    #endregion

    #region OptionHandler

    abstract class OptionHandler {
      private readonly string oname;

      public OptionHandler(string optionName) {
        this.oname = optionName;
      }

      /// <summary>
      /// Like OptionName, but empty for TerminalHandler
      /// </summary>
      public string OptionName {
        get {
          return this.oname;
        }
      }

      /// <summary>
      /// Returns option handling results: 
      /// 0 if command line doesn't match pattern, >0 if match pattern.
      /// Returns "index shift" < > 0: any value is acceptable, 0 if no handling took place (value not match)
      /// </summary>
      /// <param name="arg">command line argument</param>
      /// <param name="arg2">subsequent argument</param>
      /// <returns></returns>
      public virtual int handle(string arg, string arg2) {
        int shift = 0;

        if (pattern == null) {
          int l = this.oname.Length;
          switch (l) {
          case 1:
            this.pattern = String.Format(@"^-{0}(?<val>.*)", CliOptions.prefix(OptionName));
            break;
          default:
            this.pattern = String.Format(@"^--{0}($|=(?<val>.*))", CliOptions.prefix(OptionName));
            break;
          }
        }

        Match m = Regex.Match(arg, pattern);
        if (m.Success) {
          this.Result = m.Result("${val}");
          shift = 1;
        }
        return shift;
      }

      private string pattern;

      /// <summary>
      /// Result of handling option. If not null: handle() must be called again with recognized pair arg/arg2.
      /// Null is an error: the pair doesn't match option criteria.
      /// </summary>
      public string Result {
        get {
          return this.result;
        }
        protected set {
          this.result = value;
        }
      }
      private string result;
    }

    /// <summary>
    /// Option handler for string options
    /// </summary>
    class StringOH : OptionHandler {
      public StringOH(string on)
        : base(on) {
      }

      public override int handle(string arg, string arg2) {
        // arg: ---oppp[=val], arg2: val return 1
        // arg: ---oppp, arg2: val return 2
        // where oppp is an argument: value
        int shift = base.handle(arg, arg2);

        if (shift > 0 && this.Result == string.Empty && arg2 != null && !arg2.StartsWith("-")) {
          this.Result = arg2;
          shift++;
        }
        return shift;
      }
    }

    /// <summary>
    /// Option handler for integer options
    /// </summary>
    class IntegerOH : OptionHandler {
      public IntegerOH(string on)
        : base(on) {
      }

      public override int handle(string arg, string arg2) {
        return base.handle(arg, arg2);
      }
    }

    /// <summary>
    /// Option handler for boolean options
    /// </summary>
    class BooleanOH : OptionHandler {
      public BooleanOH(string on)
        : base(on) {
      }

      public override int handle(string arg, string arg2) {
        return base.handle(arg, arg2);
      }
    }

    /// <summary>
    /// Special handler that picks any argument not related to options,
    /// and stores it in OptionName (e.g., source file name)
    /// </summary>
    class TerminalHandler : OptionHandler {
      public TerminalHandler()
        : base(string.Empty) {
      }

      /// <summary>
      /// Catches any param not starting from '-'
      /// </summary>
      /// <param name="arg"></param>
      /// <param name="arg2"></param>
      /// <returns></returns>
      public override int handle(string arg, string arg2) {
        Result = arg.StartsWith("-") ? null : arg;
        return 1;
      }
    }
    #endregion

  }
}

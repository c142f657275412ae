// Stand-in for the vendor platform's command-line Parser: splits arguments such as "-o dir",
// "--out dir", "--out=dir" and a bare flag "-f" into options.
using System.Collections.Generic;

namespace JetBrains.Util.CommandLineMapper.CLI
{
  public static class Parser
  {
    public static ICommandLineParser Universal(string[] args)
    {
      var options = new List<KeyValuePair<string, string>>();
      for (var i = 0; i < args.Length; i++)
      {
        var key = args[i].TrimStart('-');
        string value = null;
        var equals = key.IndexOf('=');
        if (equals >= 0)
        {
          value = key.Substring(equals + 1);
          key = key.Substring(0, equals);
        }
        else if (i + 1 < args.Length && !args[i + 1].StartsWith("-"))
          value = args[++i];
        options.Add(new KeyValuePair<string, string>(key, value));
      }
      return new ParsedCommandLine(options);
    }

    private sealed class ParsedCommandLine : ICommandLineParser
    {
      public ParsedCommandLine(IReadOnlyList<KeyValuePair<string, string>> options) { Options = options; }

      public IReadOnlyList<KeyValuePair<string, string>> Options { get; }
    }
  }
}

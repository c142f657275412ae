// Stand-in for the vendor platform's command-line parsers. The universal one takes keys written
// "--key value", "--key=value", "-key value" or "-key:value"; a key that no value follows stands
// alone (a flag).
using System;
using System.Collections.Generic;
using System.Text;

namespace JetBrains.Util.CommandLineMapper.CLI
{
  public static class Parser
  {
    /// <summary>Parses a whole command line, as Environment.CommandLine gives it: its first word names the program and is skipped.</summary>
    public static ICommandLineParser Universal(string commandLine, Action<ParserSettings> configure = null)
    {
      var words = SplitCommandLine(commandLine);
      if (words.Count > 0) words.RemoveAt(0);
      return Universal(words.ToArray(), configure);
    }

    /// <summary>Parses the arguments that follow the program's name.</summary>
    public static ICommandLineParser Universal(string[] args, Action<ParserSettings> configure = null)
    {
      var settings = new ParserSettings();
      configure?.Invoke(settings);
      var options = new List<KeyValuePair<string, string>>();
      var free = new List<string>();
      for (var i = 0; i < args.Length; i++)
      {
        if (!IsKey(args[i]))
        {
          free.Add(args[i]);
          continue;
        }
        var key = args[i].TrimStart('-');
        string value = null;
        var separator = key.IndexOfAny(new[] { '=', ':' });
        if (separator >= 0)
        {
          value = key.Substring(separator + 1);
          key = key.Substring(0, separator);
        }
        else if (i + 1 < args.Length && !IsKey(args[i + 1]))
        {
          value = args[++i];
        }
        options.Add(new KeyValuePair<string, string>(key, value));
      }
      return new ParsedCommandLine(options, free, settings.UndefinedKeyAsIs);
    }

    private static bool IsKey(string word) => word.StartsWith("-") && word.TrimStart('-') is { Length: > 0 } rest && char.IsLetter(rest[0]);

    /// <summary>Splits by the rules that Windows and .NET use to quote arguments: quotes group, a backslash escapes a quote.</summary>
    private static List<string> SplitCommandLine(string commandLine)
    {
      var words = new List<string>();
      var word = new StringBuilder();
      var inWord = false;
      var quoted = false;
      for (var i = 0; i < commandLine.Length; i++)
      {
        var c = commandLine[i];
        if (c == '\\')
        {
          var count = 0;
          while (i < commandLine.Length && commandLine[i] == '\\') { count++; i++; }
          if (i < commandLine.Length && commandLine[i] == '"')
          {
            word.Append('\\', count / 2);
            if (count % 2 == 1) word.Append('"');
            else quoted = !quoted;
          }
          else
          {
            word.Append('\\', count);
            i--;
          }
          inWord = true;
        }
        else if (c == '"')
        {
          quoted = !quoted;
          inWord = true;
        }
        else if (char.IsWhiteSpace(c) && !quoted)
        {
          if (inWord) words.Add(word.ToString());
          word.Clear();
          inWord = false;
        }
        else
        {
          word.Append(c);
          inWord = true;
        }
      }
      if (inWord) words.Add(word.ToString());
      return words;
    }

    private sealed class ParsedCommandLine : ICommandLineParser
    {
      public ParsedCommandLine(IReadOnlyList<KeyValuePair<string, string>> options, IReadOnlyList<string> freeArguments, bool treatUndefinedKeyAsIs)
      {
        Options = options;
        FreeArguments = freeArguments;
        TreatUndefinedKeyAsIs = treatUndefinedKeyAsIs;
      }

      public IReadOnlyList<KeyValuePair<string, string>> Options { get; }
      public IReadOnlyList<string> FreeArguments { get; }
      public bool TreatUndefinedKeyAsIs { get; }
    }
  }
}

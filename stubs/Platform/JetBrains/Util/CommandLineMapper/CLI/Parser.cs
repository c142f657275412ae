// Stand-in for the vendor platform's command-line mapper: a parser that takes options as
// "--name value", "--name=value", "-name:value" or "/name:value"; the first word of a whole
// command line (the program) is skipped.
using System;
using System.Collections.Generic;
using System.Text;

namespace JetBrains.Util.CommandLineMapper.CLI
{
  public sealed class Parser : ICommandLineParser
  {
    private readonly Dictionary<string, string> myValues = new(StringComparer.OrdinalIgnoreCase);

    private Parser(IReadOnlyList<string> words)
    {
      for (var i = 0; i < words.Count; i++)
      {
        var word = words[i];
        if (word.Length < 2 || (word[0] != '-' && word[0] != '/')) continue;
        var name = word.TrimStart('-', '/');
        var separator = name.IndexOfAny(new[] { '=', ':' });
        if (separator > 0)
          myValues[name.Substring(0, separator)] = name.Substring(separator + 1);
        else if (i + 1 < words.Count && !words[i + 1].StartsWith("-"))
          myValues[name] = words[++i];
        else
          myValues[name] = "";
      }
    }

    public static Parser Universal(string commandLine)
    {
      var words = Split(commandLine);
      if (words.Count > 0) words.RemoveAt(0);
      return new Parser(words);
    }

    public string TryGetValue(string name) => myValues.TryGetValue(name, out var value) ? value : null;

    private static List<string> Split(string commandLine)
    {
      var words = new List<string>();
      var word = new StringBuilder();
      var quoted = false;
      var any = false;
      foreach (var c in commandLine)
      {
        if (c == '"') { quoted = !quoted; any = true; }
        else if (char.IsWhiteSpace(c) && !quoted)
        {
          if (any) words.Add(word.ToString());
          word.Clear();
          any = false;
        }
        else { word.Append(c); any = true; }
      }
      if (any) words.Add(word.ToString());
      return words;
    }
  }
}

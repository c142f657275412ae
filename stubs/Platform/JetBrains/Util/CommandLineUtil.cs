// Stand-in for the vendor platform's CommandLineUtil: a command line split into its arguments, as
// a shell would (spaces separate arguments but inside quotes; a backslash escapes a quote).
using System.Collections.Generic;
using System.Text;

namespace JetBrains.Util
{
  public static class CommandLineUtil
  {
    /// <summary>The argument, in double quotes where it holds blanks or is empty.</summary>
    public static string QuoteIfNeeded(this string argument) =>
      string.IsNullOrEmpty(argument) || argument.IndexOfAny(new[] { ' ', '\t' }) >= 0 ? "\"" + argument + "\"" : argument;

    public static IEnumerable<string> Enumerate(string commandLine) => ToArray(commandLine);

    public static string[] ToArray(string commandLine)
    {
      var arguments = new List<string>();
      var current = new StringBuilder();
      var quoted = false;
      var any = false;
      for (var i = 0; i < commandLine.Length; i++)
      {
        var c = commandLine[i];
        if (c == '\\' && i + 1 < commandLine.Length && commandLine[i + 1] == '"') { current.Append('"'); i++; any = true; }
        else if (c == '"') { quoted = !quoted; any = true; }
        else if (char.IsWhiteSpace(c) && !quoted)
        {
          if (any) arguments.Add(current.ToString());
          current.Clear();
          any = false;
        }
        else { current.Append(c); any = true; }
      }
      if (any) arguments.Add(current.ToString());
      return arguments.ToArray();
    }
  }
}

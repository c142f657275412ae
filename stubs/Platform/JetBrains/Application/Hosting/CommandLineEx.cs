// Stand-in for the vendor platform's CommandLineEx: reads a key's value from a command line.
using System;

namespace JetBrains.Application.Hosting
{
  public static class CommandLineEx
  {
    /// <summary>The value of the key, or null where the command line lacks it (an error where it is required).</summary>
    public static string TryGetKeyValue(this ICommandLine commandLine, string key, bool required = false)
    {
      if (commandLine.IsKeyDefined(key)) return commandLine.GetValue(key);
      if (required) throw new ArgumentException($"The command line lacks the key '{key}'");
      return null;
    }
  }
}

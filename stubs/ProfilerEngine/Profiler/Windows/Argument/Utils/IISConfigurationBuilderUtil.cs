// Stand-in for the profiling engine's IISConfigurationBuilderUtil: reads IIS Express's command line
// (its `/config:<file>` option and the rest) and makes the argument that runs it under the profiler.
using System.Collections.Generic;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Util;

namespace JetBrains.Profiler.Windows.Argument.Utils
{
  public static class IISConfigurationBuilderUtil
  {
    public static void ParseCommandLine_IISExpress(string commandLine, out string arguments, out string configPath)
    {
      configPath = null;
      var rest = new List<string>();
      foreach (var token in CommandLineUtil.ToArray(commandLine ?? ""))
      {
        if (token.StartsWith("/config:", System.StringComparison.OrdinalIgnoreCase)) configPath = token.Substring("/config:".Length).Trim('"');
        else rest.Add(token);
      }
      arguments = string.Join(" ", rest);
    }

    public static IArgument MakeIISExpressArgument(string exePath, string arguments, string configPath, string siteName) =>
      new IISExpressArgument { FileName = exePath, Arguments = arguments, ConfigPath = configPath, SiteName = siteName };
  }
}

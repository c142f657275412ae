/*
 * Four command-line option names kept as string constants, so every user of them shares one
 * spelling.
 */
#nullable enable

namespace JetBrains.dotCover.UnityService.Parameters;
internal static class UnityServiceCommandLineParameters
{
  public const string LoggingEnabled = "EnableLogging";
  public const string LoggingLevel = "LogLevel";
  public const string DebugMode = "DebugMode";
  public const string ConfigFile = "ConfigFile";
}

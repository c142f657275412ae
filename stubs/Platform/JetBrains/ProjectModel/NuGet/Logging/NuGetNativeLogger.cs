// Stand-in for the vendor platform's NuGetNativeLogger: NuGet's logger, writing to the IDE's NuGet log.
using System.Threading.Tasks;
using JetBrains.ProjectModel.NuGet.Shell;
using NuGet.Common;

namespace JetBrains.ProjectModel.NuGet.Logging
{
  /// <summary>
  /// Fires each NuGet message on the host's log in the Common context, with unlisted levels logged
  /// as Information.
  /// </summary>
  public sealed class NuGetNativeLogger : LoggerBase
  {
    private readonly NuGetHost myHost;

    public NuGetNativeLogger(NuGetHost host) { myHost = host; }

    public override void Log(ILogMessage message) => myHost.Log.Fire(new NuGetLogMessage(message.Level switch
    {
      LogLevel.Debug => NuGetLogLevel.Debug,
      LogLevel.Verbose => NuGetLogLevel.Verbose,
      LogLevel.Minimal => NuGetLogLevel.Minimal,
      LogLevel.Warning => NuGetLogLevel.Warning,
      LogLevel.Error => NuGetLogLevel.Error,
      _ => NuGetLogLevel.Information
    }, NuGetLogContext.Common, message.Message));

    public override Task LogAsync(ILogMessage message)
    {
      Log(message);
      return Task.CompletedTask;
    }
  }
}

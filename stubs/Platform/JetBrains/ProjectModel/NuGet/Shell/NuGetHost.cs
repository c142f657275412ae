// Stand-in for the vendor platform's NuGetHost: runs NuGet's protocol resources of a package
// source (through NuGet's own client) and keeps the IDE's NuGet log.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Logging;
using NuGet.Common;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Shell
{
  [SolutionComponent]
  public class NuGetHost
  {
    private readonly Signal<NuGetLogMessage> myLog = new Signal<NuGetLogMessage>();

    public NuGetHost() { InternalNuGetLoggerAdapter = new LoggerAdapter(myLog); }

    public ISource<NuGetLogMessage> Log => myLog;
    public ILogger InternalNuGetLoggerAdapter { get; }

    /// <summary>Runs the function with the resource of the source; the default when the source has no such resource.</summary>
    public async Task<TResult> Execute<TResource, TResult>(NuGetFeed feed, Func<TResource, Task<TResult>> function, object options) where TResource : class, INuGetResource
    {
      var repository = global::NuGet.Protocol.Core.Types.Repository.Factory.GetCoreV3(feed.NativeSource);
      var resource = await repository.GetResourceAsync<TResource>();
      return resource == null ? default : await function(resource);
    }

    private sealed class LoggerAdapter : LoggerBase
    {
      private readonly Signal<NuGetLogMessage> myLog;
      public LoggerAdapter(Signal<NuGetLogMessage> log) { myLog = log; }

      public override void Log(ILogMessage message) => myLog.Fire(new NuGetLogMessage(message.Level switch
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
}

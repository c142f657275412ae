/*
 * When the solution lifetime ends, writes the component container's constructor duration data as
 * JSON into the logs directory named by an environment variable. The component is marked for the
 * performance-testing zone.
 */
using JetBrains.Application; 
using JetBrains.Application.Parts;
using JetBrains.Lifetimes; 
using JetBrains.ProjectModel; 
using JetBrains.Util; 
using JetBrains.Util.Logging; 
using JetBrains.Application.BuildScript.Application.Zones; 
using JetBrains.Rider.Backend.Env; 
using JetBrains.Application.Diagnostics; 
using JetBrains.Application.Components;
 
namespace JetBrains.Rider.Backend.Features.Diagnostics 
{ 
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)] 
  [ZoneMarker(typeof(IPerfTestingZone))] 
  public class ContainerCtorsAutoDumper 
  { 
    public ContainerCtorsAutoDumper(Lifetime lifetime, ILogger logger, IComponentContainer container) 
    { 
      // Deferred to termination, so the dump is taken after the container's components have been
      // constructed.
      lifetime.OnTermination(() =>
      {
        var logsPath = System.Environment.GetEnvironmentVariable(Logger.JETLOGS_DIRECTORY_ENV_VARIABLE);
        // With no logs directory there is nowhere to write, so the dump is skipped with a warning
        // instead of throwing during shutdown.
        if (logsPath == null)
        {
          logger.Warn("JETLOGS_DIRECTORY_ENV_VARIABLE is null");
          return;
        }
        var toPath = FileSystemPath.Parse(logsPath) / "Container_Ctor_Durations.json";
        toPath.WriteTextStreamDenyWrite(writer =>
        {
          DumpStartupTasksToJsonAction.DumpToJson(writer, container);
        });
      });
    } 
  } 
} 

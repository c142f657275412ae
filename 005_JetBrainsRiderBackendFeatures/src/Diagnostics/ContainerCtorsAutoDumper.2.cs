/*
 * At the end of the solution component's lifetime, writes component container constructor timings
 * as JSON into the log directory named by an environment variable. If the variable is unset, it
 * only logs a warning.
 */
using System;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components.Diagnostics;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Logger = JetBrains.Util.Logging.Logger;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(IPerfTestingZone))]
  public class ContainerCtorsAutoDumper
  {
    public ContainerCtorsAutoDumper(Lifetime lifetime, ILogger logger)
    {
      // Dumping on termination captures the constructor steps recorded over the whole session.
      lifetime.OnTermination(() =>
      {
        var logDir = Environment.GetEnvironmentVariable(Logger.JETLOGS_DIRECTORY_ENV_VARIABLE);
        if (logDir == null)
        {
          logger.Warn("JETLOGS_DIRECTORY_ENV_VARIABLE is null");
          return;
        }

        // Example: with the variable set to directory D, the output is
        // D/Container_Ctor_Durations.json, written while the stream denies other writers.
        var file = FileSystemPath.Parse(logDir) / "Container_Ctor_Durations.json";
        file.WriteTextStreamDenyWrite(ComponentContainersStatistics.DumpCtorStepsToJson);
      });
    }
  }
}

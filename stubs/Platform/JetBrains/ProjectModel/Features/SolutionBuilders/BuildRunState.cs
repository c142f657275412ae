// Stand-in for the vendor platform's BuildRunState: where a build request is in its run. The
// request goes from not started (idle) to running to finished (completed); a finished build that
// had no errors is also successful.
using System;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  [Flags]
  public enum BuildRunState
  {
    NOT_STARTED = 0,
    RUNNING = 1,
    FINISHED = 2,
    Idle = NOT_STARTED,
    Running = RUNNING,
    Completed = FINISHED,
    /// <summary>The run has ended, as the IDE's builder names it.</summary>
    Finished = FINISHED,
    Successful = FINISHED | 4,
    /// <summary>The run was stopped before its end, with no error.</summary>
    InterruptedNoErrorsReported = 8
  }
}

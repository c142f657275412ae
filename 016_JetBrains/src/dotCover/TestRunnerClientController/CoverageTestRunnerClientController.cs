/*
 * Routes MeasureProfiler data collection into named groups as the runner reports progress:
 * run-level work goes to an auxiliary group, each task's work goes to a group named by its Guid,
 * and data is saved when the run finishes.
 */
using System;
using JetBrains.MelbeTra.TestRunner.Abstractions;
using JetBrains.Profiler.Api;

namespace JetBrains.dotCover.TestRunnerClientController
{
  public class CoverageTestRunnerClientController : TestRunnerClientControllerBase
  {
    private const string AuxiliaryGroupName = "Auxiliary";

    public CoverageTestRunnerClientController(ILogger logger)
      : base(logger)
    {
    }

    public override void HandleRunStarted()
    {
      MeasureProfiler.StartCollectingData(AuxiliaryGroupName);
    }

    public override void HandleRunFinished()
    {
      MeasureProfiler.SaveData();
    }

    public override void HandleTaskStarted(Guid taskId)
    {
      MeasureProfiler.StartCollectingData(taskId.ToString());
    }

    public override void HandleTaskFinished(Guid taskId, Guid? previousTaskId)
    {
      // Collection returns to the parent task's group, or to the auxiliary group when no started
      // task remains.
      var groupName = previousTaskId?.ToString() ?? AuxiliaryGroupName;
      MeasureProfiler.StartCollectingData(groupName);
    }

    public override void HandleTaskGroupStarted()
    {
    }

    public override void HandleTaskGroupFinished()
    {
    }
  }
}

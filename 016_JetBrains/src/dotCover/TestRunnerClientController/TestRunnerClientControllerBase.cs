/*
 * Turns the test runner's start and finish callbacks into simpler hooks for subclasses, tracking
 * nested tasks on a stack. Each started task is pushed, and a finish is acted on only when it
 * matches the top of the stack, so a finish for a task that was never started or is not the
 * innermost is logged and ignored. Group hooks fire when the stack goes from empty to non-empty
 * and back to empty.
 */
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.TestRunner.Abstractions;
using JetBrains.MelbeTra.TestRunner.Abstractions.Objects;
using Logger = JetBrains.MelbeTra.TestRunner.Abstractions.Logger;

namespace JetBrains.dotCover.TestRunnerClientController
{
	public abstract class TestRunnerClientControllerBase : ITestRunnerClientController
	{
    private readonly ILogger myLogger;
    /// <summary>
    /// Tasks that have started and not yet finished, with the innermost on top.
    /// </summary>
    private readonly Stack<RemoteTask> myCurrentTasks;

    protected TestRunnerClientControllerBase(ILogger logger)
    {
	    myLogger = logger;
	    myCurrentTasks = new Stack<RemoteTask>();
    }

		public void BeforeRunStarted()
    {
      Logger.Trace(myLogger, "BeforeRunStarted");
      HandleRunStarted();
    }

    public void AfterRunFinished()
    {
      Logger.Trace(myLogger, "AfterRunFinished");
      HandleRunFinished();
    }

    public void BeforeTestStarted(RemoteTask remoteTask)
    {
      if (Logger.IsTraceEnabled(myLogger))
        Logger.Trace(myLogger, $"BeforeTestStarted: {remoteTask.GetType().Name}, {remoteTask.Id}");

      // An empty stack means this is the outermost task of a new group.
      if (myCurrentTasks.Count == 0)
        HandleTaskGroupStarted();

      myCurrentTasks.Push(remoteTask);
      HandleTaskStarted(remoteTask.Id);
    }

    public void AfterTestFinished(RemoteTask remoteTask, ref string message, ref TestOutcome outcome)
    {
      if (Logger.IsTraceEnabled(myLogger))
        Logger.Trace(myLogger, $"AfterTestFinished: {remoteTask.GetType().Name}, {remoteTask.Id}");

      if (myCurrentTasks.Count == 0)
      {
        if (Logger.IsTraceEnabled(myLogger))
          Logger.Trace(myLogger, $"Task with id {remoteTask.Id} has not been started yet");
        return;
      }

			// out-of-order test task ends are possible
	    if (myCurrentTasks.Peek().Id != remoteTask.Id)
	    {
		    if (Logger.IsTraceEnabled(myLogger))
			    Logger.Trace(myLogger, $"Task with id {remoteTask.Id} is not the last started task");
				return;
	    }

	    // The pop comes before the report so that the remaining top, if any, is passed as the
	    // previous task; for example, with A then B started, finishing B passes A, and finishing A
	    // then passes null.
	    myCurrentTasks.Pop();
      HandleTaskFinished(remoteTask.Id, myCurrentTasks.Count == 0 ? (Guid?) null : myCurrentTasks.Peek().Id);
      if (myCurrentTasks.Count == 0)
        HandleTaskGroupFinished();
    }

    public abstract void HandleRunStarted();
    public abstract void HandleRunFinished();
    public abstract void HandleTaskStarted(Guid taskId);
    public abstract void HandleTaskFinished(Guid taskId, Guid? previousTaskId);
    public abstract void HandleTaskGroupStarted();
    public abstract void HandleTaskGroupFinished();
	}
}

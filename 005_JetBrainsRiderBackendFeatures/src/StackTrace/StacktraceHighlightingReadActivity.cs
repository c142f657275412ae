/*
 * Runs a stack-trace highlighter collector as an interruptible read activity and delivers its
 * result through an RD task. Work calls the collector inside a universal compilation context and
 * stores the list. Finish then sets that list on the task. The activity can be interrupted while
 * the solution is being loaded from cache.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.StackTrace
{
  internal class StacktraceHighlightingReadActivity : InterruptableReadActivity
  {
    private readonly ILogger myLogger = Logger.GetLogger<StacktraceHighlightingReadActivity>();
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly Func<ApplyFilterRequest, List<StackTraceHighlighter>> myCollector;
    private readonly ApplyFilterRequest myRequest;
    /// <summary>
    /// Work writes this field and Finish reads it. Finish sets whatever Work stored, even null.
    /// </summary>
    private List<StackTraceHighlighter> myHighlighters;
    private readonly RdTask<List<StackTraceHighlighter>> myResult;

    public StacktraceHighlightingReadActivity(Lifetime lifetime, IShellLocks shellLocks, ISolution solution,
      Func<ApplyFilterRequest, List<StackTraceHighlighter>> collector, ApplyFilterRequest request, RdTask<List<StackTraceHighlighter>> result)
      : base(lifetime, shellLocks, GetInterruptionSet(solution))
    {
      myLifetime = lifetime;
      mySolution = solution;
      myCollector = collector;
      myRequest = request;
      myResult = result;
    }

    protected override void Start()
    {
      myLogger.Trace("Starting stacktrace analysis");
    }

    protected override void Work()
    {
      // Sets an explicit universal compilation context only if none is already set, for the
      // collector's duration.
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var statements = myCollector(myRequest);

        myHighlighters = statements;
      }
    }

    protected override void Finish()
    {
      myLogger.Trace("Finished Stacktrace analysis");
      myResult.Set(myHighlighters);
    }

    protected override string ThreadName => "StacktraceHighlightingReadActivity";

    [CanBeNull]
    private static InterruptionSet GetInterruptionSet([NotNull] ISolution solution)
    {
      // Non-SolutionElement solutions get a null set. Otherwise the IsBeingLoadedFromCache value
      // itself serves as the condition through b => b.
      var se = solution as SolutionElement;
      return se != null
        ? new InterruptionSet(new PropertyInterruptionSource<bool>(se.IsBeingLoadedFromCache, b => b))
        : null;
    }
  }
}

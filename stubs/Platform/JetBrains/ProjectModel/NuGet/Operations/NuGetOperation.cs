// Stand-in for the vendor platform's NuGetOperation: the base of a package operation, which keeps
// its level and records its notifications and outcome in the operation's result.
using System;
using JetBrains.ProjectModel.NuGet.PackageManagement;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public abstract class NuGetOperation
  {
    protected NuGetOperation(NuGetOperationContext context)
    {
      Context = context;
    }

    protected NuGetOperationContext Context { get; }
    protected NuGetSolutionManager SolutionManager => Context.SolutionManager;
    protected NuGetOperationLevel Level { get; private set; } = NuGetOperationLevel.Project;

    protected void SetLevel(NuGetOperationLevel level) => Level = level;

    protected void OnSuccess(NuGetNotification notification, NuGetNotificationMode mode, NuGetOperationAggregatedResult result) =>
      result.Notifications.Add(notification);

    protected void OnFail(NuGetNotification notification, NuGetNotificationMode mode, NuGetOperationAggregatedResult result)
    {
      result.Result = NuGetOperationResult.Fail;
      result.Notifications.Add(notification);
    }

    protected void OnException(Exception exception, NuGetNotification notification, NuGetNotificationMode mode, NuGetOperationAggregatedResult result)
    {
      OnFail(notification, mode, result);
      Context.OperationExceptionSignal.Fire(exception);
    }

    /// <summary>Tells of the start and end of one (possibly nested) step of an operation.</summary>
    protected sealed class Messenger
    {
      private readonly NuGetOperationAggregatedResult myResult;

      public Messenger(NuGetOperation operation, NuGetOperationAggregatedResult result, int nestedLevel, string name)
      {
        myResult = result;
        Name = name;
        NestedLevel = nestedLevel;
      }

      public string Name { get; }
      public int NestedLevel { get; }

      public Messenger Started(NuGetOperationReporter reporter) => this;

      /// <summary>Logs the package sources of the step.</summary>
      public void LogContext(NuGetFeedContext feedContext) =>
        Verbose("Package sources: {0}", string.Join(", ", System.Linq.Enumerable.Select(System.Linq.Enumerable.Concat(feedContext.PrimaryFeeds, feedContext.SecondaryFeeds), x => x.Url)));

      /// <summary>Logs that the step goes on after the nested one.</summary>
      public void ContinueAfter(string nestedStep) => Verbose("{0} continues after {1}", Name, nestedStep);

      public void Verbose(string format, params object[] args) =>
        JetBrains.Util.LoggerEx.Verbose(JetBrains.Util.Logging.Logger.GetLogger<NuGetOperation>(), Name + ": " + string.Format(format, args));

      public NuGetOperationAggregatedResult Finished(NuGetOperationResult result)
      {
        if (result == NuGetOperationResult.Fail) myResult.Result = NuGetOperationResult.Fail;
        return myResult;
      }
    }
  }
}

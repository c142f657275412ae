/*
 * Keeps the MSBuild host's logging level in step with whether the "msbuild.task" trace category is
 * enabled. The flag is read once at construction and then kept current from category changes. The
 * level is pushed to the session whenever the categories change or a new session appears.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Rider.Model.Loggers;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectHosts;

[ProjectsHostComponent]
public class MsBuildLoggerManager
{
    private const string TraceCategoryName = "msbuild.task";
    private bool myTraceEnabled;

    public MsBuildLoggerManager(Lifetime lifetime, MsBuildSessionHolder sessionHolder, LoggerModel loggerModel)
    {
        // When the categories have no value yet, tracing starts disabled.
        myTraceEnabled = loggerModel.TraceCategories.Maybe.ValueOrDefault?.Contains(TraceCategoryName) ?? false;
        loggerModel.TraceCategories.Change.Advise(lifetime,
            traceCategories =>
            {
                myTraceEnabled = traceCategories.Contains(TraceCategoryName);
                UpdateLoggingLevel(sessionHolder.SessionProperty.Value);
            });
        // Each newly set session receives the current level, so a session created later still gets
        // the right level.
        sessionHolder.SessionProperty.Change.Advise_HasNew(lifetime, x => UpdateLoggingLevel(x.New));
    }

    private void UpdateLoggingLevel([CanBeNull] MsBuildProjectModelSession session)
    {
        // With no session there is nothing to update; the level is applied once a session is set.
        if (session == null)
            return;


        // Trace is used when the category is enabled; otherwise the level is Info.
        session.Connection.Execute(() =>
            session.Connection.ProtocolModel.LoggingLevel.Value =
                myTraceEnabled ? RdLoggingLevel.Trace : RdLoggingLevel.Info);
    }
}

/*
 * Raises the worker's log level to TRACE while the frontend's trace categories contain
 * "Rider.SqlProj.Worker". The earlier level comes back when that categories value's lifetime ends.
 * The view is set up on the protocol scheduler and lasts as long as the frontend model's lifetime.
 */
#nullable enable

using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Logging
{
    internal class LoggingChangesListener : IWorkerInitializedListener
    {
        public void WorkerInitialized(RdModels rdModels)
        {
            var frontendModel = rdModels.Frontend;
            var frontendModelLifetime = frontendModel.Lifetime;
            frontendModel.InvokeOrQueue(() =>
            {
                frontendModel.Model.TraceCategories.View(frontendModelLifetime, (lf, categories) =>
                {
                    // If the default factory is not the worker's own factory, the level is left
                    // alone.
                    if (!(Log.DefaultFactory is SqlprojWorkerLoggerFactory { } workerLoggerFactory)) return;
                    if (!categories.Contains("Rider.SqlProj.Worker")) return;

                    var currentLevel = workerLoggerFactory.EnabledLevel;
                    // The level is captured before switching, so starting from INFO, a matching
                    // value sets TRACE and the end of lf sets INFO back.
                    lf.Bracket(
                        () => workerLoggerFactory.EnabledLevel = LoggingLevel.TRACE,
                        () => workerLoggerFactory.EnabledLevel = currentLevel);
                });
            });
        }
    }
}

/*
 * Keeps the worker's trace logging in step with the trace categories the frontend publishes,
 * starting once the worker is initialized.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.Startup;

namespace Rider.SqlProj.Worker.Logging
{
  [UsedImplicitly]
  class LoggingChangesListener : IWorkerInitializedListener
  {
    public void WorkerInitialized(RdModels rdModels)
    {
      var frontendModel = rdModels.Frontend;
      var frontendModelLifetime = frontendModel.Lifetime;

      frontendModel.InvokeOrQueueIfAlive(() =>
      {
        // View gives each new value its own lifetime, which ends when the value changes, undoing
        // the previous transformation before the new categories are raised to TRACE.
        frontendModel.Model.TraceCategories.View(frontendModelLifetime, (lf, categories) =>
        {
          LogManager.Instance.ApplyTransformation(lf, "Enable trace categories: " + categories.ToStringWithCount(false),
            c => c.WithLevelAtLeast(LoggingLevel.TRACE, categories.ToArray()));
        });
      });
    }
  }
}

/*
 * When the worker starts, attaches a handler that forwards error-level log messages to the
 * frontend model.
 */
#nullable enable

using JetBrains.Diagnostics;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Logging.Handlers;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Logging
{
    internal class ExceptionsToFrontendSender : IWorkerInitializedListener
    {
        public void WorkerInitialized(RdModels rdModels)
        {
            // Nothing is attached unless the default log factory is the worker's own factory,
            // which LoggingConfigurator installs.
            if (!(Log.DefaultFactory is SqlprojWorkerLoggerFactory loggerFactory)) return;
            
            loggerFactory.AddHandler(new RdModelLogHandler(rdModels.Frontend));
        }
    }
}

/*
 * Installs an INFO-level worker logger factory with a file handler as Log.DefaultFactory, then
 * returns Program's logger; later type checks on the factory depend on this call.
 */
using JetBrains.Diagnostics;
using Rider.Sqlproj.Worker.Logging.Handlers;

namespace Rider.Sqlproj.Worker.Logging;

public static class LoggingConfigurator
{
    public static ILog SetUpLogger()
    {
        var sqlprojWorkerLoggerFactory = new SqlprojWorkerLoggerFactory(LoggingLevel.INFO);
        sqlprojWorkerLoggerFactory.AddHandler(new FileLogHandler());
            
        Log.DefaultFactory = sqlprojWorkerLoggerFactory;
        return Log.GetLog<Program>();
    }
}

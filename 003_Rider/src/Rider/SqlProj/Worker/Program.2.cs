/*
 * Entry point of the worker process. It sets the UI culture, creates the logger, parses the
 * command line and logs the received values, then hands control to the runner.
 */
using JetBrains.Diagnostics;
using Rider.Sqlproj.Worker.Logging;
using Rider.Sqlproj.Worker.Startup;
using Rider.Sqlproj.Worker.Startup.CommandLine;

namespace Rider.Sqlproj.Worker;

internal class Program
{
    public static void Main(string[] args)
    {
        UiCultureSetup.SetupUiCulture();
        var logger = LoggingConfigurator.SetUpLogger();

        try
        {
            var options = CommandArgsParser.Parse(args);
            LogReceivedParameters(logger, options);
            new SqlProjWorkerRunner().Start(options);
        }
        catch (Exception e)
        {
            logger.Error(e);
            // Rethrown after logging so the failure still ends the process.
            throw;
        }
    }

    static void LogReceivedParameters(ILog logger, SqlProjWorkerOptions options)
    {
        logger.Info("Parameters received by worker:" +
                    $" Frontend Port = {options.FrontendPort}," +
                    $" Parent Process Id = {options.ParentPid}");
    }
}

/*
 * Starts the worker process. It sets the UI culture, creates a logger, parses the command line
 * into options, logs the frontend port, parent process id and SSDT paths, and then hands the
 * options to SqlProjWorkerRunner.Start.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Special;
using Rider.SqlProj.Shared;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Logging;
using Rider.SqlProj.Worker.Startup;
using Rider.SqlProj.Worker.Startup.CommandLine;

namespace Rider.SqlProj.Worker;

internal class Program
{
  private static void Main()
  {
    UICultureSetup.SetupUICulture();

    var temporaryLogger = LoggingConfigurator.SetUpLogger();
    // Exceptions from parsing or from the runner are logged through the same logger and then
    // rethrown, so the process still ends with the failure. A failure inside SetUpLogger happens
    // before this block and is not logged here.
    try
    {
      var options = CommandArgsParser.Parse();

      LogReceivedParameters(temporaryLogger, options);

      new SqlProjWorkerRunner().Start(options);
    }
    catch (Exception e)
    {
      temporaryLogger.LogException(e);
      throw;
    }
  }

  private static void LogReceivedParameters(ILog logger, SqlProjWorkerOptions options)
  {
    logger.Info("Parameters received by worker:" +
                $" Frontend Port = {options.FrontendPort}," +
                $" Parent Process Id = {options.ParentPid}," +
                $" SSDT Assemblies Paths = {GeneralUtil.QuoteListIfNeeded(options.SsdtPaths)}");
  }
}

/*
 * Sets up verbose file logging, parses the command line and runs the sidecar starter; any
 * exception from these steps is printed to standard error and the process exits with code 1.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Ijent.Sidecar.Startup;
using JetBrains.Ijent.Sidecar.Startup.Args;
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;
namespace JetBrains.Ijent.Sidecar;

internal class Program
{
  public static void Main(string[] args)
  {
    try
    {
      ConfigureLogging();
      IjentSidecarStarter.Start(CommandArgsParser.Parse(args));
    }
    catch (Exception e)
    {
      Console.Error.WriteLine($"Fatal error: {e}");
      Environment.Exit(1);
    }
  }

  private static void ConfigureLogging()
  {
    Logger.AttachRootListener(
      Lifetime.Eternal,
      new FileLogEventListener(Logger.LogFolderPath + "/IjentSideCar/{pdate}.log"),
      LoggingLevel.VERBOSE
    );
  }
}

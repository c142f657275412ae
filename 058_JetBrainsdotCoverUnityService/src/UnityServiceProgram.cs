/*
 * Runs the coverage service process. It reads and deletes a JSON config file, builds the host,
 * starts an Rd server and launches Unity under coverage. It then writes a connection file, named
 * after Unity's process id, that holds this process's id and the Rd port. Everything lives in one
 * lifetime, whose termination actions delete the config and connection files, close the file
 * handle and detach the Unity exit handler. The host's message loop keeps the process alive until
 * shutdown is requested, either by the results handler when profiling ends or when Unity exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using JetBrains.Application.Hosting;
using JetBrains.Application.Threading;
using JetBrains.Common.Util;
using JetBrains.dotCover.Shared.ConsoleTools;
using JetBrains.dotCover.Shared.DotCoverHost;
using JetBrains.dotCover.Shared.RiderPlugin;
using JetBrains.dotCover.UnityService.Parameters;
using JetBrains.Interop.WinApi.Declarations.Constants;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProfilingInstance;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using JetBrains.Util.Logging;
using Newtonsoft.Json;

namespace JetBrains.dotCover.UnityService
{
  internal static class UnityServiceProgram
  {
    private const string EntryPointName = "Unity Coverage Service";

    [STAThread]
    public static void Main(string[] args)
    {
      // Resolve compatible version of product assemblies
      AppDomain.CurrentDomain.AssemblyResolve += RiderPluginAssemblyResolver.Resolve;

      // The work sits in a separate method so that the resolver is already attached when that
      // method's referenced assemblies load.
      MainImpl(args);
    }

    [STAThread]
    private static void MainImpl(string[] args)
    {
      JetThreadApartment.STAThread();
      Console.WriteLine(ConsoleGreeting.GetGreeting(EntryPointName));
      Console.WriteLine(ConsoleGreeting.Copyright);
      var commandLine = new HostCommandLine(FileSystemUtil.GetCurrentDirectory(), args);
      // Logging is initialized before the first logger is obtained, so that logger follows the
      // configured settings.
      UnityServiceLoggerInitializer.Initialize(EntryPointName, commandLine);
      var logger = Logger.GetLogger("Main");
      try
      {
        using (var lt = new TransientLifetime("MainImpl"))
        {
          lt.Instance.OnTermination(() => logger.Info("Unity coverage service stopped"));
          // With DebugMode, a debugger is launched on Windows; elsewhere the process pauses for
          // 60000 ms, leaving time to attach one by hand.
          if (commandLine.IsKeyDefined("DebugMode"))
          {
            if (PlatformUtil.IsRunningUnderWindows)
              Debugger.Launch();
            else
              Thread.Sleep(60000);
          }

          // An empty path here means the ConfigFile key gave no usable value, and the service
          // stops without starting anything.
          FileSystemPath configFile = FileSystemPath.TryParse(commandLine.TryGetKeyValue("ConfigFile"));
          if (configFile.IsEmpty)
          {
            logger.Error("Missing argument: {0}", "ConfigFile");
            return;
          }
          if (!configFile.ExistsFile)
          {
            logger.Error("Config file not found: {0}", configFile);
            return;
          }
          // This action is registered only once the file is known to exist. It still checks
          // existence, because the file is also deleted right after reading and a second delete
          // would then have no file.
          lt.Instance.OnTermination(() =>
              {
                if (configFile.ExistsFile)
                  configFile.DeleteFile();
              }
          );

          UnityServiceConfigParameters configuration = configFile.ReadTextStream(reader =>
              {
                var serializer = new JsonSerializer();
                return serializer.Deserialize<UnityServiceConfigParameters>(new JsonTextReader(reader));
              }
          );
          // The config file is deleted as soon as it has been read; the termination action above
          // covers the case where reading throws first.
          configFile.DeleteFile();

          FileSystemPath connectionsFolder = FileSystemPath.Parse(configuration.ConnectionsFolderPath);
          logger.Info("Connections folder path: {0}", connectionsFolder);
          if (!connectionsFolder.ExistsDirectory)
            connectionsFolder.CreateDirectory();

          logger.Info("Creating shell components...");
          IDotCoverHost host = DotCoverHostFactory.CreateSimpleHost(lt);
          // The same dispatcher serves both the Rd protocol and the results handler, so model
          // signals fire on the protocol's own scheduler.
          var dispatcher = new PriorityRdDispatcher(host.GetContainer().GetComponent<IShellLocks>());
          int port;
          var serviceModel = RdProtocolStarter.StartService(lt, dispatcher, out port);
          logger.Info("Ready to accept clients on port {0}", port);

          logger.Info("Starting Unity with coverage analysis: \"{0}\" \"{1}\"", configuration.UnityPath,
                      configuration.UnityArgs);
          var handler = new UnityCoverageResultsHandler(host, serviceModel, dispatcher);

          IProfilingInstance profilingInstance = UnityCoverageStarter.StartCoverage(configuration, host, handler);

          // Without a process id there is no process to watch and no name for the connection file,
          // so the service stops.
          if (profilingInstance.ProcessId == null)
          {
            logger.Error("Unity processId is unknown");
            return;
          }

          var unityProcess = Process.GetProcessById(profilingInstance.ProcessId.Value);
          // Exited is raised only when EnableRaisingEvents is true.
          unityProcess.EnableRaisingEvents = true;
          // Bracket subscribes now and unsubscribes when the lifetime terminates; OnUnityExited is
          // a local function, so it can be referenced before its declaration.
          lt.Instance.Bracket(() => unityProcess.Exited += OnUnityExited,
                              () => unityProcess.Exited -= OnUnityExited);
          // Checked after subscribing, so an exit that happened before the subscription is still
          // caught here instead of being missed.
          if (unityProcess.HasExited)
          {
            logger.Error("Unity process has exited immediately after the start");
            return;
          }

          void OnUnityExited(object sender, EventArgs a)
          {
            logger.Info("Unity process has exited");
            host.RequestShutdown();
          }

          // For example, a Unity pid of 4321 gives a file named 4321 in the connections folder.
          FileSystemPath connectionFile = connectionsFolder.CombineWithShortName(profilingInstance.ProcessId.ToString());
          // Cleanup is registered before writing, so a file left behind by a failed write is still
          // removed.
          lt.Instance.OnTermination(() =>
              {
                if (!connectionFile.ExistsFile) return;
                logger.Info("Deleting connection file: {0}", connectionFile.Name);
                connectionFile.DeleteFile();
              }
          );

          logger.Info("Writing connection file: Unity pid={0}, port={1}", profilingInstance.ProcessId, port);
          ConnectionFileWriter.WriteConnectionFile(connectionFile, port);
          // A read-only handle is held until the lifetime ends and is then disposed. While it is
          // open, its FileShare.Read lets others read the file but not open it for writing.
          lt.Instance.OnTermination(
              connectionFile.OpenFileHandle(FileMode.Open, FileAccess.Read, FileShare.Read,
                                            FileFlagsAndAttributes.Normal));

          logger.Info("Waiting for Unity process to exit");
          // When the message loop returns, leaving the using block terminates the lifetime and
          // runs its registered termination actions.
          host.RunMessageLoop();
        }
      }
      catch (Exception e)
      {
        // By the time this runs, the using block has already terminated the lifetime, so cleanup
        // has happened; the exception is only logged.
        logger.LogExceptionSilently(e);
        logger.Info("Unity coverage service has been abnormally stopped due to an error: {0}", e.Message);
      }
    }
  }
}

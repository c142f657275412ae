/*
 * Handles Unity editor profiling requests. It checks the reported editor version, then either
 * attaches to a running editor by process id or launches one from a path. The constructor installs
 * the handler, which calls ParseVersion, looks up the executable through GetUnityExePath and then
 * calls TryProfile to build the configuration and start a session. The last path found is kept in
 * a field across requests and is preferred over the request's heuristic path.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.DotTrace.DataStructures.Resources;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ShellComponents;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.SolutionComponents
{
  [SolutionComponent]
  public class RiderUnityStartProfiling
  {
    private readonly RiderSessionLauncher mySessionLauncher;
    private readonly RiderActiveProfileConfiguration myConfigurationManager;
    /// <summary>
    /// Never cleared, so a path found for an earlier pid is reused when a later request has no pid,
    /// or when its lookup fails with something other than ArgumentException.
    /// </summary>
    [CanBeNull]
    private string myPreviousRequestFilePath;
    private readonly ILogger myLogger = Logger.GetLogger<RiderUnityStartProfiling>();
    /// <summary>
    /// Editors older than this are refused; for example 2018.2 is rejected and 2019.1 passes.
    /// </summary>
    private readonly Version2 myMinimumSupportedVersion = new Version2(2018, 3);

    public RiderUnityStartProfiling(
      RiderDotProfilingConfigurationsHost host,
      RiderSessionLauncher sessionLauncher,
      RiderActiveProfileConfiguration configurationManager)
    {
      mySessionLauncher = sessionLauncher;
      myConfigurationManager = configurationManager;

      host.RdHost.UnityProfileRequestCall.Set((lt, request) =>
      {
        var version = ParseVersion(request.Version);
        // An unknown version only asks for confirmation; declining cancels the request.
        if (version == null)
        {
          if (!MessageBox.ShowYesNo(UIResources.RiderUnity_UnityVersionIsUnknown,
            UIResources.RiderUnity_Profile_Caption))
          {
            return RdTask<Unit>.Cancelled();
          }
        }
        else if (version < myMinimumSupportedVersion)
        {
          MessageBox.ShowError(UIResources.RiderUnity_UnityVersionIsNotSupported,
            UIResources.RiderUnity_Profile_Caption);
          return RdTask<Unit>.Cancelled();
        }

        if (request.Pid != null)
          try
          {
            myPreviousRequestFilePath = GetUnityExePath(request.Pid.Value);
          }
          catch (ArgumentException e)
          {
            // GetProcessById throws ArgumentException when no process has that id. The editor is
            // then launched from the heuristic path with pid 0 instead of being attached to.
            myLogger.Info($"Process with pid {request.Pid} is not running'");
            myLogger.LogExceptionSilently(e);
            return TryProfile(request.HeuristicPath, request.Arguments, 0, request.ConfigurationView);
          }
          catch (Exception e)
          {
            // Any other failure keeps the pid, so the request still attaches; the previous or
            // heuristic path is used only as display text.
            myLogger.Info($"Couldn't get path by process pid: {request.Pid}, will not save any path");
            myLogger.LogExceptionSilently(e);
          }

        var path = !myPreviousRequestFilePath.IsNullOrEmpty()
          ? myPreviousRequestFilePath
          : request.HeuristicPath;
        return TryProfile(path, request.Arguments, request.Pid ?? 0, request.ConfigurationView);
      });
    }

    private static Version2 ParseVersion([CanBeNull] string version)
    {
      if (version == null)
      {
        return null;
      }

      // Only the first two dot-separated parts are used: "2019.4.1f1" gives 2019.4. A single part
      // throws, and a non-numeric part makes uint.Parse throw.
      var versionParts = version.Split('.');
      if (versionParts.Length < 2) throw new ApplicationException("Wrong unity version is received: " + version);
      return new Version2(uint.Parse(versionParts[0]), uint.Parse(versionParts[1]));
    }

    private string GetUnityExePath(int pid)
    {
      Process process = Process.GetProcessById(pid);
      // Both names are logged before either is chosen, so MainModule is read even when the
      // start-info name is used; the main module's name is the fallback when the start-info name
      // is empty.
      myLogger.Info($"Unity editor process " + 
                    $"path: '{process.StartInfo.FileName}', " +
                    $"mainModule path: '{process.MainModule.FileName}'");
      var path = process.StartInfo.FileName;
      if (path.IsNullOrEmpty())
      {
        path = process.MainModule.FileName;
      }

      return path;
    }

    private RdTask<Unit> TryProfile(string path, string arguments, int unityProcessPid, ConfigurationView configurationView)
    {
      // A launch needs a path and an attach needs a pid, so the error is shown and the request
      // cancelled only when both are missing.
      if (path != null || unityProcessPid != 0)
      {
        myLogger.Info("Starting profiler, path:'{0}', arguments:'{1}'", path, arguments);
        return mySessionLauncher.StartNewSession(BuildConfiguration(path, arguments, unityProcessPid, configurationView));
      }
      else
      {
        MessageBox.ShowError(UIResources.RiderUnity_CantDetectUnityPathText,
          UIResources.RiderUnity_Profile_Caption);
        return RdTask<Unit>.Cancelled();
      }
    }

    private ProfileConfiguration BuildConfiguration(string path, string arguments, int unityProcessPid, ConfigurationView configurationView)
    {
      var exePath = FileSystemPath.Parse(path).ToString();
      var argument = CreateArgument(arguments, exePath, unityProcessPid);
      myConfigurationManager.SetActiveProfileConfiguration(configurationView);
      var configuration = myConfigurationManager.BuildProfileConfiguration(ConfigurationSource.Rider, null,
        IdeProfilingConfiguration.Create(argument));
      
      if (myLogger.IsTraceEnabled())
      {
        if (argument != null)
          myLogger.Trace("ArgumentXML: {0}", argument.ToXmlString());
        myLogger.Trace("ConfigurationXML: {0}", configuration.ToXmlString());
      }

      return configuration;
    }

    [CanBeNull]
    private static IArgument CreateArgument(string arguments, string exePath, int unityProcessPid)
    {
      // Pid 0 means launching the editor from the path; any other pid attaches to that running
      // editor, with the path and arguments used only for display.
      if (unityProcessPid == 0)
      {
        return new UnityArgument
        {
          Arguments = arguments, FileName = exePath
        };
      }

      return new AttachArgument
      {
        ProcessId = unityProcessPid,
        RuntimeType = JetBrains.Profiler.Host.RuntimeType.UnityEditor,
        DisplayName = exePath,
        DisplayArguments = arguments
      };
    }
  }
}

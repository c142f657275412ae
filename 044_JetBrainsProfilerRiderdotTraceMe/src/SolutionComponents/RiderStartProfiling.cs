/*
 * Turns each profiling request from the IDE frontend into a profiler configuration and starts a
 * session with it. The constructor installs the request handler. The handler builds the
 * configuration and publishes its profile type. It then passes the configuration to the memory
 * launcher when its Info is MemoryInfo, and to the session launcher otherwise. BuildConfiguration
 * gets the launch argument from CreateArgument, activates the request's configuration view, builds
 * the configuration around that argument and then replaces its extra environment variables.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application.Platform;
using JetBrains.Diagnostics;
using JetBrains.DotMemory.Ide.Rider.SolutionComponents;
using JetBrains.DotTrace.DataStructures.Resources;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ShellComponents;
using JetBrains.Profiler.Windows;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.Argument.Utils;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Profiler.Windows.Options;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.SolutionComponents
{
  [SolutionComponent]
  public class RiderStartProfiling
  {
    private readonly RiderActiveProfileConfiguration myConfigurationManager;
    private readonly ISolutionToolset mySolutionToolset;
    private readonly ILogger myLogger = Logger.GetLogger<RiderStartProfiling>();
    /// <summary>
    /// Accepts both forms of a .NET Core or newer target framework: "netcoreapp3.1", "net6.0",
    /// "net6.0-windows" and ".NETCoreApp,Version=v3.1" all match. "net48" fails because a dot must
    /// follow the digits, and only one digit may follow that dot.
    /// </summary>
    private static readonly Regex ourNetCoreRegex =
      new Regex(@"^net(coreapp)?[0-9]+\.[0-9](-.+)?$|^\.NETCoreApp,Version=v[0-9]+\.[0-9](\/.+)?$");

    public RiderStartProfiling(
      RiderDotProfilingConfigurationsHost host,
      RiderSessionLauncher sessionLauncher,
      DotMemoryComponent memorySessionLauncher,
      RiderActiveProfileConfiguration configurationManager,
      ISolutionToolset solutionToolset)
    {
      myConfigurationManager = configurationManager;
      mySolutionToolset = solutionToolset;

      host.RdHost.ProfileRequestCall.Set((lt, request) =>
      {
        myLogger.Info("{0}", request);
        var configuration = BuildConfiguration(request);
        host.RdHost.CurrentExecutorType.Value = configuration.Info.GetProfileType();
        if (configuration.Info is MemoryInfo)
        {
          return memorySessionLauncher.RunProfiling(configuration);
        }

        return sessionLauncher.StartNewSession(configuration);
      });
    }

    private ProfileConfiguration BuildConfiguration(DotProfileRequest request)
    {
      var exePath = FileSystemPath.Parse(request.Path).ToString();
      var workDir = FileSystemPath.Parse(request.WorkDir).ToString();
      var runtime = request.Runtime;

      // The external console is forced on under Windows, so the request flag only has an effect on
      // other platforms.
      var argument = CreateArgument(request.ProjectProperties, runtime, request.Arguments,
        request.UseExternalConsole || PlatformUtil.IsRunningUnderWindows, workDir, exePath);

      // The request's configuration view is made active first. BuildProfileConfiguration is then
      // called on the same manager with the chosen argument, which is null for a web project whose
      // command line has no config path.
      myConfigurationManager.SetActiveProfileConfiguration(request.ConfigurationView);
      var configuration = myConfigurationManager.BuildProfileConfiguration(ConfigurationSource.Rider, null,
        IdeProfilingConfiguration.Create(argument));
      AddEnvironmentVariables(configuration, request.EnvironmentVariables);

      if (myLogger.IsTraceEnabled())
      {
        if (argument != null)
          myLogger.Trace("ArgumentXML: {0}", argument.ToXmlString());
        myLogger.Trace("ConfigurationXML: {0}", configuration.ToXmlString());
      }

      return configuration;
    }

    private static void AddEnvironmentVariables(ProfileConfiguration configuration,
      System.Collections.Generic.IEnumerable<EnvironmentVariable> requestEnvironmentVariables)
    {
      // An existing CoreOptions instance is reused so its other settings are kept; any other
      // options object, or none, is replaced by a new CoreOptions. The extra environment variables
      // are overwritten, not merged, so a request with none leaves an empty array.
      var options = configuration.CoreOptions as CoreOptions ?? new CoreOptions();
      options.AdditionalEnvironmentVariables = requestEnvironmentVariables
        .Select(pair => new KeyValueItem {Key = pair.Key, Value = pair.Value})
        .ToArray();
      configuration.CoreOptions = options;
    }

    [CanBeNull]
    private IArgument CreateArgument([CanBeNull] ProjectProperties projectProperties, Runtime runtime, string arguments, bool useExternalConsole, string workDir, string exePath)
    {
      // Callers must resolve Any and NotSupported to a concrete runtime first. Mono and Unity are
      // chosen by runtime alone; every other runtime is decided by project kind and path.
      Assertion.Assert(runtime != Runtime.NotSupported && runtime != Runtime.Any, "Runtime.NotSupported || Runtime.Any");
      if (runtime == Runtime.Mono)
      {
        return new MonoArgument
        {
          Arguments = arguments, WorkingDirectory = workDir, FileName = exePath, UseExternalConsole = useExternalConsole,
          MonoRuntimePath = mySolutionToolset?.GetMonoRuntime()?.ExePath?.ToString()
        };
      }
      else if (runtime == Runtime.Unity)
      {
        return new UnityArgument
        {
          Arguments = arguments, WorkingDirectory = workDir, FileName = exePath, UseExternalConsole = useExternalConsole,
          MonoRuntimePath = mySolutionToolset?.GetMonoRuntime()?.ExePath?.ToString()
        };
      }
      else
      {
        // Without project properties, or for project kinds other than .NET Core and web, the
        // extension check below decides. A .NET Core project gets a dotnet-hosted argument when
        // the path is a .dll or its target framework matches the regex. For example, app.exe
        // targeting net48 fails both tests, falls through and ends as a standalone launch.
        if (projectProperties != null)
        {
          if (projectProperties.RunnableProjectKind.Equals(CommonRunnableProjectKinds.DotNetCore))
          {
            if (IsDll(exePath) || IsNetCore(projectProperties))
            {
              return new CoreClrArgument
              {
                Arguments = arguments, WorkingDirectory = workDir, FileName = exePath, UseExternalConsole = useExternalConsole, DotNetExecutable = mySolutionToolset?.GetDotNetCoreToolset()?.Cli.ExePath?.FullPath
              };
            }
          }
          else if (projectProperties.RunnableProjectKind.Equals(CommonRunnableProjectKinds.Web))
          {
            // The IIS Express command line is split into the remaining arguments and a config
            // path. Without a config path no argument is produced.
            IISConfigurationBuilderUtil.ParseCommandLine_IISExpress(arguments, out string parsedArguments, out string configPath);
            if (configPath is null)
            {
              return null;
            }
            return IISConfigurationBuilderUtil.MakeIISExpressArgument(exePath, parsedArguments, configPath, null);
          }
        }

        // A .dll path is run through the dotnet CLI of the solution toolset; any other path is
        // started directly.
        if (IsDll(exePath))
          return new CoreClrArgument
          {
            Arguments = arguments, WorkingDirectory = workDir, FileName = exePath, UseExternalConsole = useExternalConsole,
            DotNetExecutable = mySolutionToolset?.GetDotNetCoreToolset()?.Cli.ExePath?.FullPath
          };

        return new StandaloneArgument
        {
          Arguments = arguments, WorkingDirectory = workDir, FileName = exePath, UseExternalConsole = useExternalConsole
        };
      }
    }

    private static bool IsNetCore(ProjectProperties projectProperties)
    {
      return ourNetCoreRegex.IsMatch(projectProperties.TargetFramework);
    }

    private static bool IsDll([NotNull] string path)
    {
      // The comparison ignores case, so "App.DLL" counts as a dll.
      return path.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase);
    }
  }
}

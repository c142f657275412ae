/*
 * Handles profile requests from Rider run configurations by turning the request into a profile
 * configuration and starting a session through the shared launcher. The request's path, working
 * directory, arguments and console flag become a profiler argument. The runtime is taken from the
 * host's current run-configuration runtime rather than from the request. The argument type is
 * chosen first by runtime (Mono, Unity), then by project kind and target framework, then by
 * whether the target is a DLL. The request's environment variables are then written into the
 * configuration's core options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application.Platform;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.DotTrace.Ide.Rider.ShellComponents;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Windows;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.Argument.Utils;
using JetBrains.Profiler.Windows.Options;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Controller
{
  [SolutionComponent]
  // MelbeTra disable once InconsistentNaming
  public class RiderDotTraceStartProfiling
  {
    [NotNull] private readonly IProfileConfigurationManager myConfigurationManager;

    [NotNull] private readonly ISolutionToolset mySolutionToolset;
    private readonly ILogger myLogger = Logger.GetLogger<RiderDotTraceStartProfiling>();
    /// <summary>
    /// Matches target framework monikers such as "net6.0", "netcoreapp3.1", "net5.0-windows" or
    /// ".NETCoreApp,Version=v3.1", with an optional "/suffix"; "net48" has no dot, so it does not
    /// match.
    /// </summary>
    private static readonly Regex ourNetCoreRegex = new Regex("^net(coreapp)?[0-9]+\\.[0-9](-.+)?$|^\\.NETCoreApp,Version=v[0-9]+\\.[0-9](\\/.+)?$");


    public RiderDotTraceStartProfiling(Lifetime lifetime, RiderDotTraceHost host, RiderSessionLauncher sessionLauncher,
      IProfileConfigurationManager configurationManager, ISolutionToolset solutionToolset)
    {
      myConfigurationManager = configurationManager;
      mySolutionToolset = solutionToolset;
      // The runtime is read when each request arrives, so it reflects the run configuration at
      // that moment.
      host.RdHost.ProfileRequestCall.Set((lt, request) =>
      {
        var runtime = host.RdHost.RunConfigurationRuntime.Value;
        myLogger.Info("{0}, runtime {1}", request, runtime);
        var configuration = BuildConfiguration(request, runtime);
        return sessionLauncher.StartNewSession(configuration, host);
      });
    }

    private ProfileConfiguration BuildConfiguration(DotTraceProfileRequest request, Runtime runtime)
    {
      // Parsing and printing the path again gives it the file-system path type's normalised form.
      var exePath = FileSystemPath.Parse(request.Path).ToString();
      var workDir = FileSystemPath.Parse(request.WorkDir).ToString();

      var argument = CreateArgument(request.ProjectProperties, runtime, request.Arguments, request.UseExternalConsole, workDir, exePath);
      // For IIS Express, argument can be null; it is passed on as is, which is why the trace
      // output below checks it.
      var configuration = myConfigurationManager.BuildProfileConfiguration(ConfigurationSource.RunProviders, null, IdeProfilingConfiguration.Create(argument));
      AddEnvironmentVariables(configuration, request.EnvironmentVariables);

      // The XML is built only when trace logging is on, so the serialisation costs nothing
      // otherwise.
      if (myLogger.IsTraceEnabled())
      {
        if (argument != null)
          myLogger.Trace("ArgumentXML: {0}", HostXmlUtil.ToXmlString(argument));
        myLogger.Trace("ConfigurationXML: {0}", HostXmlUtil.ToXmlString(configuration));
      }

      return configuration;
    }

    private static void AddEnvironmentVariables(ProfileConfiguration configuration, IEnumerable<EnvironmentVariable> requestEnvironmentVariables)
    {
      // An existing CoreOptions instance is reused, while a missing or other implementation is
      // replaced; in both cases the request's variables overwrite any earlier additional
      // variables.
      var coreOptions = configuration.CoreOptions as CoreOptions ?? new CoreOptions();
      coreOptions.AdditionalEnvironmentVariables = requestEnvironmentVariables.Select(pair => new KeyValueItem {Key = pair.Key, Value = pair.Value}).ToArray();
      configuration.CoreOptions = coreOptions;
    }

    [CanBeNull]
    private IArgument CreateArgument([CanBeNull] ProjectProperties projectProperties, Runtime runtime, string arguments, bool useExternalConsole, [NotNull] string workDir, [NotNull] string exePath)
    {
      // Mono and Unity are decided before the project properties are looked at; the Mono runtime
      // path is null when the toolset or runtime is not found.
      if (runtime == Runtime.Mono)
        return new MonoArgument
        {
          Arguments = arguments,
          WorkingDirectory = workDir,
          FileName = exePath,
          UseExternalConsole = useExternalConsole,
          MonoRuntimePath = mySolutionToolset?.GetMonoRuntime()?.ExePath?.ToString(),
        };

      if (runtime == Runtime.Unity)
        return new UnityArgument
        {
          Arguments = arguments,
          WorkingDirectory = workDir,
          FileName = exePath,
          UseExternalConsole = useExternalConsole,
          MonoRuntimePath = mySolutionToolset?.GetMonoRuntime()?.ExePath?.ToString(),
        };

      if (projectProperties != null)
      {
        switch (projectProperties.RunnableProjectKind)
        {
          // A console project targeting net48 with app.exe breaks out and ends as a standalone
          // argument, while one targeting net6.0 gets a CoreClr argument with the dotnet CLI path.
          case RunnableProjectKind.Console:
            if (IsDll(exePath) || IsNetCore(projectProperties))
              return new CoreClrArgument
              {
                Arguments = arguments,
                WorkingDirectory = workDir,
                FileName = exePath,
                UseExternalConsole = useExternalConsole,
                DotNetExecutable = mySolutionToolset?.GetDotNetCoreToolset()?.Cli.ExePath?.FullPath
              };
            break;
          case RunnableProjectKind.IISExpress:
            // Port and config path are parsed from the argument string; without a config path no
            // argument is produced.
            IISConfigurationBuilderUtil.ParseCommandLine_IISExpress(arguments, out var port, out var configPath);
            if (configPath == null)
              return null;
            return IISConfigurationBuilderUtil.MakeIISExpressArgument(exePath, port, configPath);
        }
      }

      // Other project kinds, or requests without project properties, are decided only by file
      // extension.
      if (IsDll(exePath))
      {
        return new CoreClrArgument
        {
          Arguments = arguments,
          WorkingDirectory = workDir,
          FileName = exePath,
          UseExternalConsole = useExternalConsole,
          DotNetExecutable = mySolutionToolset?.GetDotNetCoreToolset()?.Cli.ExePath?.FullPath
        };
      }

      return new StandaloneArgument
      {
        Arguments = arguments,
        WorkingDirectory = workDir,
        FileName = exePath,
        UseExternalConsole = useExternalConsole
      };
    }

    private static bool IsNetCore(ProjectProperties projectProperties) => ourNetCoreRegex.IsMatch(projectProperties.TargetFramework);

    /// <summary>
    /// The comparison ignores case, so "App.DLL" counts as a DLL.
    /// </summary>
    private static bool IsDll([NotNull] string path) =>
      path.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase);
  }
}

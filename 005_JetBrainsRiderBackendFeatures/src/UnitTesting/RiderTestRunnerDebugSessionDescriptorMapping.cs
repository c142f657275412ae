/*
 * Builds the start descriptor for a debugger session that runs a unit-test runner process. The
 * executable, arguments, environment and working directory come from the ProcessStartInfo, while
 * the session id, target framework and Mono preference come from the test run. The .NET Framework
 * and .NET Core overloads ignore their runtime descriptor argument and forward to the general
 * method, so both runner kinds get the same mapping.
 */
using System.Diagnostics;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  internal class RiderTestRunnerDebugSessionDescriptorMapping :
    IDefaultRiderDebugSessionDescriptorMapping,
    IRiderDebugSessionDescriptorMapping<TestRunnerRuntimeDescriptor.NetCore>,
    IRiderDebugSessionDescriptorMappingMarker,
    IRiderDebugSessionDescriptorMapping<TestRunnerRuntimeDescriptor.NetFramework>
  {
    public RdUnitTestDebuggerSessionBase GetSessionDescriptor(ProcessStartInfo startInfo, IUnitTestRun run)
    {
      // The id is the launch session's id, not the run's id; the run id appears only in the
      // display name.
      var id = run.Launch.Session.Id;
      var name = "Debug session for " + run.Id;
      var exePath = startInfo.FileName;
      var programParameters = startInfo.Arguments;
      // Copies each environment entry of the start info into the model's variable list.
      var environmentVariables = startInfo.Environment.SelectNotNull(pair => new EnvironmentVariable(pair.Key, pair.Value)).ToList();

      // Returns the project output path only for a descriptor that has a target framework which is
      // .NET Core; a .NET Framework target, a null framework id or a descriptor without a
      // framework all yield an empty string.
      string GetAssemblyUnderDebug(IRuntimeDescriptor runtimeDescriptor)
      {
        if (runtimeDescriptor is IRuntimeDescriptorWithTargetFramework descriptor)
        {
          var targetFrameworkId = descriptor.TargetFrameworkId;
          if (targetFrameworkId != null && targetFrameworkId.IsNetCoreApp)
            return ((IRuntimeDescriptorWithProject) descriptor).Project.GetOutputFilePath(descriptor.TargetFrameworkId).FullPath;
        }
        return string.Empty;
      }

      var workingDirectory = startInfo.WorkingDirectory;
      // These four values are fixed for every test run: no custom operating system, stop at entry,
      // mixed mode left enabled and break at the first line.
      string customOperatingSystem = null;
      var stopAtEntry = true;
      // Falls back to false when the runtime descriptor has no target framework or its framework
      // id is null.
      var dotNetCoreDebug = (run.RuntimeDescriptor as IRuntimeDescriptorWithTargetFramework)?.TargetFrameworkId?.IsNetCoreApp ?? false;
      var disableMixedMode = false;
      var breakAtFirstLine = true;
      var assemblyUnderDebug = GetAssemblyUnderDebug(run.RuntimeDescriptor);
      // Mono is requested only when both conditions hold: the target is .NET Framework and the
      // launch prefers Mono. A .NET Core target with a Mono preference gives false.
      var platformMonoPreference = ((run.RuntimeDescriptor as IRuntimeDescriptorWithTargetFramework)?.TargetFrameworkId?.IsNetFramework ?? false)
                                   && run.Launch.PlatformMonoPreference == PlatformMonoPreference.Mono;

      // Arguments are positional and must stay in the constructor's parameter order.
      return new RdUnitTestDebuggerSession(new RdUnitTestDebuggerSessionStartDescriptor(id, name, exePath, programParameters, environmentVariables, workingDirectory, customOperatingSystem, stopAtEntry, dotNetCoreDebug, disableMixedMode, breakAtFirstLine, assemblyUnderDebug, platformMonoPreference));
    }

    public RdUnitTestDebuggerSessionBase GetSessionDescriptor(TestRunnerRuntimeDescriptor.NetFramework runtimeDescriptor, ProcessStartInfo startInfo, IUnitTestRun run) => GetSessionDescriptor(startInfo, run);

    public RdUnitTestDebuggerSessionBase GetSessionDescriptor(TestRunnerRuntimeDescriptor.NetCore runtimeDescriptor, ProcessStartInfo startInfo, IUnitTestRun run) => GetSessionDescriptor(startInfo, run);
  }
}

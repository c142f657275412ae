using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Common.ProcessAttach;
using JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Host;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker;
using JetBrains.Util;
using Xunit;
using Model = JetBrains.Platform.DebuggerAgent.Model;

public class ProcessAttachTests
{
  // The process-attach component, created in a solution that the backend's host opens, lists the
  // processes of this machine a debugger could attach to: this test's own .NET process is among
  // them, with its runtime; a process that does not exist has none.
  [Fact]
  public void ListsThisProcessWithItsRuntime()
  {
    using var definition = Lifetime.Define();
    var (container, _) = BackendPluginsTests.ComposeShell(definition.Lifetime, 1);
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(
      VirtualFileSystemPath.Parse(Directory.CreateTempSubdirectory("solution").FullName, InteractionContext.Local));
    var component = solution.GetComponent<ProcessHelperComponent>();

    Assert.Contains(component.GetProcesses(false, false), p => p.ProcessId == Environment.ProcessId);
    Assert.Equal(RuntimeType.CoreCLR, component.GetProcessRuntime(Environment.ProcessId));
    Assert.Equal(default, component.GetProcessRuntime(-1));
  }

  // The enumerator's processes map onto the debugger agent's model with their runtimes and
  // architecture, the Windows details kept; a runtime of a kind the model does not know fails the
  // whole process rather than being dropped.
  [Fact]
  public void MapsProcessesOntoTheModel()
  {
    var process = new WindowsProcessInfo("Title", "user", "app.exe", new List<IClrRuntimeInfo> { new DesktopClrRuntime("4.0.30319"), new GenericCoreClrRuntime() },
      PlatformArchitecture.ARM64, 42, "app", 1);

    var model = Assert.IsType<Model.WindowsProcessInfo>(process.ToModel());
    Assert.Equal(("Title", "user", 42, 1), (model.MainWindowTitle, model.User, model.Id, model.ParentPid));
    Assert.Equal(JetBrains.Rider.Model.debuggerHelper.PlatformArchitecture.ARM64, model.Platform);
    Assert.Equal("4.0.30319", Assert.IsType<Model.DesktopClrRuntime>(model.Runtimes[0]).Version);
    Assert.IsType<Model.GenericCoreClrRuntime>(model.Runtimes[1]);
    Assert.IsType<Model.InaccessibleProcessInfo>(new InaccessibleProcessInfo(7, "secret", 1).ToModel());

    var unknown = new GenericProcessInfo("x", new List<IClrRuntimeInfo> { new OtherRuntime() }, PlatformArchitecture.X64, 1, "x", 0);
    Assert.Throws<ArgumentOutOfRangeException>(() => unknown.ToModel());
  }

  private sealed class OtherRuntime : IClrRuntimeInfo
  {
  }
}

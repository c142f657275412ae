// Stand-in for the vendor platform's IUnitTestLaunch: a run of tests of a session, by a host provider (run, debug, cover), in one test process per project.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IUnitTestLaunch
  {
    Lifetime Lifetime { get; }
    IUnitTestSession Session { get; }
    ISolution Solution { get; }
    IUnitTestElementSet Elements { get; }
    IHostProvider HostProvider { get; }
    PlatformMonoPreference PlatformMonoPreference { get; }
    IViewableProperty<UnitTestLaunchStatus> Status { get; }
  }
}

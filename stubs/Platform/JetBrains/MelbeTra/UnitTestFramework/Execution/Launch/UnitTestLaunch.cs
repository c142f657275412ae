// Stand-in for the vendor platform's UnitTestLaunch: the tests of a run of a session, grouped into one run per project and target framework.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public sealed class UnitTestLaunch : IUnitTestLaunch
  {
    public UnitTestLaunch(ISolution solution, IUnitTestSession session, IReadOnlyCollection<IUnitTestElement> elements, IHostProvider hostProvider)
    {
      Solution = solution;
      Session = session;
      Elements = new UnitTestElementSet(() => elements);
      HostProvider = hostProvider;
      Lifetime = session.Lifetime;
      Runs = elements.Where(e => e.Kind == UnitTestElementKind.Test)
        .GroupBy(e => (e.Project, e.TargetFrameworkId))
        .Select(g => (IUnitTestRun)new UnitTestRun(this, g.Key.Project, g.Key.TargetFrameworkId, g.ToList()))
        .ToList();
    }

    public Lifetime Lifetime { get; }
    public IUnitTestSession Session { get; }
    public ISolution Solution { get; }
    public IUnitTestElementSet Elements { get; }
    public IReadOnlyList<IUnitTestRun> Runs { get; }
    public IHostProvider HostProvider { get; }
    public PlatformMonoPreference PlatformMonoPreference => PlatformMonoPreference.PreferMicrosoftCLR;
    public IViewableProperty<UnitTestLaunchStatus> Status { get; } = new ViewableProperty<UnitTestLaunchStatus>(UnitTestLaunchStatus.None);
  }
}

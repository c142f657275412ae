// Stand-in for the vendor platform's RiderSolutionToolset: the solution's .NET toolset: the first
// .NET installation found on this machine, with its newest SDK (the IDE's choice of another toolset
// is not made here).
using System.Linq;
using JetBrains.Application.platforms;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Toolset
{
  [SolutionComponent]
  public class RiderSolutionToolset : ISolutionToolset
  {
    private DotNetCoreToolset myToolset;

    public RiderSolutionToolset() => Detect();

    /// <summary>Looks for the toolset again and tells of it.</summary>
    public void Refresh()
    {
      Detect();
      Changed.Fire(Unit.Instance);
    }

    private void Detect()
    {
      var cli = DotNetCoreInstallationsDetector.DetectInstallations(InteractionContext.Local).FirstOrDefault();
      if (cli != null) myToolset = new DotNetCoreToolset(cli, cli.Sdks.LastOrDefault());
    }

    public ISignal<Unit> Changed { get; } = new Signal<Unit>();

    public DotNetCoreToolset GetDotNetCoreToolset() => myToolset;
  }
}

// Stand-in for the vendor platform's RiderApplicationRuntime: the runtimes the IDE's application
// runs projects with: the first .NET installation found on this machine with its newest SDK, and
// the first Mono installation found; Refresh looks again and fires Changed.
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Toolset
{
  [ShellComponent]
  public class RiderApplicationRuntime
  {
    private DotNetCoreToolset myToolset;
    private MonoRuntime myMonoRuntime;

    public RiderApplicationRuntime(Lifetime lifetime)
    {
      Detect();
      Refresh.Advise(lifetime, _ => { Detect(); Changed.Fire(); });
    }

    private void Detect()
    {
      var cli = DotNetCoreInstallationsDetector.DetectInstallations(InteractionContext.Local).FirstOrDefault();
      myToolset = cli == null ? null : new DotNetCoreToolset(cli, cli.Sdks.LastOrDefault());
      myMonoRuntime = MonoRuntimeDetector.DetectWellKnownMonoRuntimes().FirstOrDefault();
    }

    public ISignal<Unit> Refresh { get; } = new Signal<Unit>();
    public ISimpleSignal Changed { get; } = new SimpleSignal("RiderApplicationRuntime.Changed");

    public DotNetCoreToolset GetDotNetCoreToolset() => myToolset;
    public MonoRuntime GetMonoRuntime() => myMonoRuntime;
  }
}

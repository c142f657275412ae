// Stand-in for the vendor platform's DefaultSolutionToolset: the toolset made of a build tool that
// is chosen for it: the .NET installation whose SDK holds that MSBuild.
using System.Linq;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public class DefaultSolutionToolset : ISolutionToolset
  {
    private DotNetCoreToolset myToolset;

    public DefaultSolutionToolset(Lifetime lifetime, ISolution solution, ILogger logger) { }

    public IBuildTool BuildTool { get; private set; }
    public MonoRuntime MonoRuntime { get; private set; }

    public void UpdateBuildTool(IBuildTool buildTool, DotNetCoreToolset toolset, MonoRuntime monoRuntime)
    {
      BuildTool = buildTool;
      MonoRuntime = monoRuntime;
      myToolset = toolset ?? (buildTool == null ? null : DotNetCoreInstallationsDetector.DetectInstallations(InteractionContext.Local)
        .SelectMany(cli => cli.Sdks.Select(sdk => new DotNetCoreToolset(cli, sdk)))
        .FirstOrDefault(t => buildTool.ExePath.StartsWith(t.Sdk.Directory)));
      Changed.Fire(Unit.Instance);
    }

    public JetBrains.DataFlow.ISimpleSignal Changed { get; } = new JetBrains.DataFlow.SimpleSignal("DefaultSolutionToolset.Changed");
    public DotNetCoreToolset GetDotNetCoreToolset() => myToolset;
    public MonoRuntime GetMonoRuntime() => MonoRuntime;
    public IBuildTool GetBuildTool() => BuildTool;
    public void Refresh() => UpdateBuildTool(BuildTool, null, MonoRuntime);
  }
}

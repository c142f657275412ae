// Stand-in for the vendor platform's store of the build tools' well-known properties: it asks the
// build tool nothing (the host's MSBuild probing is not here), so a tool has properties only once
// they are added for it.
using System.Collections.Concurrent;
using JetBrains.Application;
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.Platform.MsBuildHost.Autodetect.Advanced
{
  [ShellComponent]
  public class BuildToolWellKnownPropertiesStore : IBuildToolWellKnownPropertiesStore
  {
    private readonly ConcurrentDictionary<string, BuildToolWellKnownProperties> myProperties = new ConcurrentDictionary<string, BuildToolWellKnownProperties>();

    public BuildToolWellKnownProperties Get(IBuildTool buildTool) => myProperties.TryGetValue(buildTool.ExePath.FullPath, out var properties) ? properties : null;

    public BuildToolWellKnownProperties GetOrCreate(IBuildTool buildTool) => myProperties.GetOrAdd(buildTool.ExePath.FullPath, _ => new BuildToolWellKnownProperties());
  }
}

// Stand-in for the vendor platform's SelfProfilingTool: where the process's self-profiling
// snapshots go. The profiler itself is a native engine that is not here.
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool
{
  public class SelfProfilingTool : ISelfProfilingTool
  {
    private readonly ISnapshotFolderProvider mySnapshotFolderProvider;

    public SelfProfilingTool(Lifetime lifetime, ISnapshotFolderProvider snapshotFolderProvider)
    {
      mySnapshotFolderProvider = snapshotFolderProvider;
    }

    public FileSystemPath SnapshotsFolder => mySnapshotFolderProvider.GetSnapshotsFolder();

    /// <summary>The feed that the profiler's tool is downloaded from where the user set one (none is set here), and its protocol.</summary>
    public static (System.Uri, JetBrains.Profiler.SelfApi.NuGetApi) CustomNugetUrl => (null, JetBrains.Profiler.SelfApi.NuGetApi.V3);
  }
}

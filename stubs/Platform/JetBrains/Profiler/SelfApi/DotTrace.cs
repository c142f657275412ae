// Stand-in for the profiler self-API's DotTrace: makes ready the profiler's tool that profiles the
// process itself, downloading it from a NuGet feed. The profiler is a native engine that is not
// here, so making it ready fails with that reason.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Profiler.SelfApi
{
  public static class DotTrace
  {
    public static Task EnsurePrerequisiteAsync(CancellationToken cancellationToken, IProgress<double> progress = null, Uri nugetUrl = null,
      NuGetApi nugetApi = NuGetApi.V3, string downloadTo = null) =>
      Task.FromException(new NotSupportedException("The profiler's tool (DotTrace) is a native engine that is not available here."));
  }
}

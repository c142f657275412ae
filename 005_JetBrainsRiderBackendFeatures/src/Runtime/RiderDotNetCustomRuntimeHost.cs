/*
 * Answers the protocol call that asks for the runtime versions installed beside a given dotnet CLI
 * executable, returning each distinct major.minor pair as a string. The handler is registered once
 * in the constructor and always returns an already completed task.
 */
using System.Linq;
using JetBrains.Application.platforms;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Runtime
{
  [SolutionComponent]
  public class RiderDotNetCustomRuntimeHost
  {
    public RiderDotNetCustomRuntimeHost(SolutionModel solutionModel)
    {
      var solution = solutionModel.GetCurrentSolution();
      var dotNetCustomRuntimeModel = solution.GetDotNetCustomRuntimeModel();
      dotNetCustomRuntimeModel.GetRuntimePresentableVersions.Set((_, dotnetCliPath) => GetRuntimePresentableVersions(dotnetCliPath));
    }

    private RdTask<string[]> GetRuntimePresentableVersions(string dotnetCliPath)
    {
      // A blank path, or a CLI whose folder does not exist, gives an empty array instead of an
      // error.
      if (string.IsNullOrWhiteSpace(dotnetCliPath))
        return RdTask<string[]>.Successful([]);
      var cliDirectory = VirtualFileSystemPath.Parse(dotnetCliPath, LocalInteractionContext.Instance).Directory;
      if (!cliDirectory.ExistsDirectory)
        return RdTask<string[]>.Successful([]);

      // Example: runtimes 8.0.1, 8.0.4 and 6.0.25 give "8.0" and "6.0". A null at any step of this
      // chain also ends in an empty array.
      var versions = DotNetCoreCli.Create(cliDirectory)?.Cli?.Runtimes?
        .SelectMany(runtimeGroup => runtimeGroup.Runtimes)
        .Select(runtime => ExtractShortPresentableVersion(runtime.Version.Version))
        .Distinct()
        .ToArray();

      return RdTask<string[]>.Successful(versions ?? []);
    }

    private static string ExtractShortPresentableVersion(System.Version version)
    {
      return $"{version.Major}.{version.Minor}";
    }
  }
}

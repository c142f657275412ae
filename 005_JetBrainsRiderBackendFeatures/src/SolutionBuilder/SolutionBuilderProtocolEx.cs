using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Env.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  /// <summary>
  /// The protocol's solution and the protocol's form of a path, for the solution builder's files that
  /// do not import the namespaces that hold them.
  /// </summary>
  internal static class SolutionBuilderProtocolEx
  {
    public static Solution GetProtocolSolution(this ISolution solution) =>
      MelbeTra.Feature.Services.Protocol.ProjectModelExtensions.GetProtocolSolution(solution);

    public static string PathWithCurrentSolutionSeparators(this VirtualFileSystemPath path) =>
      ProtocolPathEx.PathWithCurrentSolutionSeparators(path);
  }
}

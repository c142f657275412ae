// Stand-in for the vendor platform's conversion of a target framework to the protocol's.
using JetBrains.Rider.Model;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.TargetFrameworks
{
  public static class TargetFrameworkIdRdEx
  {
    public static RdTargetFrameworkInfo ToRdTargetFrameworkInfo(this TargetFrameworkId targetFrameworkId) =>
      targetFrameworkId == null ? null : new RdTargetFrameworkInfo(targetFrameworkId.UniqueString, targetFrameworkId.GetUIPresentation());
  }
}

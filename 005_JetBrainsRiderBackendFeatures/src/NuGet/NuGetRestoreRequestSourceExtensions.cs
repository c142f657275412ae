/*
 * Maps the protocol model's restore request source onto the project model's enum used by NuGet
 * operations; any unmapped value throws ArgumentException naming that value.
 */
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  public static class NuGetRestoreRequestSourceExtensions
  {
    public static NuGetRestoreRequestSource FromRd(this RdNuGetRestoreRequestSource source)
    {
      return source switch
      {
        RdNuGetRestoreRequestSource.Toolbox => NuGetRestoreRequestSource.Toolbox,
        RdNuGetRestoreRequestSource.FrontendProtocol => NuGetRestoreRequestSource.FrontendProtocol,
        _ => throw new System.ArgumentException($"Unsupported source: {source}")
      };
    }
  }
}

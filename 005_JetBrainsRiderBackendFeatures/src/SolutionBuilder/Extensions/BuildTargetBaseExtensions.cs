/*
 * Converts a protocol build target back into a build session target. The three standard kinds map
 * to shared BuildSessionTarget instances, and both custom target shapes become a new CustomTarget.
 */
using System;
using JetBrains.Annotations;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rider.Model;
using CustomTarget = JetBrains.ProjectModel.Features.SolutionBuilders.CustomTarget;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class BuildTargetBaseExtensions
  {
    [NotNull]
    public static IBuildSessionTarget FromRd(this BuildTargetBase buildTarget)
    {
      switch (buildTarget)
      {
        case Rider.Model.BuildTarget _:
          return BuildSessionTarget.Build;
        case Rider.Model.RebuildTarget _:
          return BuildSessionTarget.Rebuild;
        case Rider.Model.CleanTarget _:
          return BuildSessionTarget.Clean;
        case Rider.Model.CustomTarget ct:
          return new CustomTarget(ct.TargetName);
        // Only the target name is kept; GetInputProperties reads the extra properties from the
        // build args separately.
        case Rider.Model.CustomTargetWithExtraProperties ct:
          return new CustomTarget(ct.TargetName);
        default:
          // Any other type throws, and so does null, because null matches no type pattern.
          throw new ArgumentOutOfRangeException(nameof(buildTarget), buildTarget, null);
      }
    }
  }
}

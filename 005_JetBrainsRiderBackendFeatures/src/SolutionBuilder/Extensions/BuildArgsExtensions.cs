/*
 * Reads build arguments from the protocol model into project-model terms. Extra properties of a
 * custom target become input properties, and the protocol build purpose maps to the project-model
 * enum.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Special;
using BuildPurpose = JetBrains.ProjectModel.Features.SolutionBuilders.BuildPurpose;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class BuildArgsExtensions
  {
    [NotNull]
    public static IReadOnlyCollection<InputProperty> GetInputProperties([NotNull] this BuildArgs buildArgs)
    {
      // The cast gives null for any other operation, and IfNotNull then gives null as well.
      var customeTargetBase = buildArgs.Operation as CustomTargetWithExtraProperties;
      var properties = customeTargetBase.IfNotNull(target =>
        target.ExtraProperties.Select(property =>
          new InputProperty(property.GetKey(), property.GetValue())));

      // EmptyIfNull turns that null into an empty array, so callers never receive null.
      return properties.EmptyIfNull().ToArray();
    }

    public static BuildPurpose GetBuildPurpose([NotNull] this BuildArgs buildArgs)
    {
      switch (buildArgs.BuildPurpose)
      {
        case Rider.Model.BuildPurpose.Default:
          return BuildPurpose.Default;
        case Rider.Model.BuildPurpose.Run:
          return BuildPurpose.Run;
        case Rider.Model.BuildPurpose.Debug:
          return BuildPurpose.Debug;
        default:
          // Any purpose other than Default, Run or Debug throws.
          throw new System.ArgumentOutOfRangeException();
      }
    }
  }
}

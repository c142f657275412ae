/*
 * Turns a build session target into a progress title and into its protocol counterpart. Build,
 * rebuild, clean and custom targets are matched by type. Both methods treat any other target as a
 * plain build.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class BuildSessionTargetExtensions
  {
    [NotNull]
    public static string GetProgressTitle([NotNull] this IBuildSessionTarget buildTarget, bool buildWholeSolution)
    {
      // The noun in the title depends on whether the whole solution or only the selected projects
      // are built.
      var name = buildWholeSolution
        ? Strings.SolutionBuilderHost_GetProgressTitle_solution
        : Strings.SolutionBuilderHost_GetProgressTitle_selected_projects;
      switch (buildTarget)
      {
        case BuildTarget _:
          return string.Format(Strings.SolutionBuilderHost_GetProgressTitle_Build, name);
        case RebuildTarget _:
          return string.Format(Strings.SolutionBuilderHost_GetProgressTitle_Rebuild, name);
        case CleanTarget _:
          return string.Format(Strings.SolutionBuilderHost_GetProgressTitle_Clean, name);
        case CustomTarget ct:
          // A custom target's title uses no format string: the target name is joined to the noun
          // with one space. For example, target Pack gives "Pack " followed by the noun.
          return ct.Target + " " + name;
        default:
          return string.Format(Strings.SolutionBuilderHost_GetProgressTitle_Build, name);
      }
    }
    
    [NotNull]
    public static Rider.Model.BuildTargetBase ToRd([NotNull] this IBuildSessionTarget target)
    {
      switch (target)
      {
        case BuildTarget _:
          return new Rider.Model.BuildTarget();
        case RebuildTarget _:
          return new Rider.Model.RebuildTarget();
        case CleanTarget _:
          return new Rider.Model.CleanTarget();
        case CustomTarget ct:
          return new Rider.Model.CustomTarget(ct.Target);
        default:
          // An unknown target falls back to a build target instead of throwing.
          return new Rider.Model.BuildTarget();
      }
    }
  }
}

// Stand-in for the vendor platform's MAUI project checks: a project is a MAUI project when its
// evaluated UseMaui property is true.
using System;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.Maui
{
  public static class MauiProjectEx
  {
    public static bool IsMauiProject(this IProject project) =>
      string.Equals(project.GetUniqueRequestedProjectProperty("UseMaui"), "true", StringComparison.OrdinalIgnoreCase);
  }
}

/*
 * Reports whether a project targets WPF: either it has the WPF flavour, or a requested UseWPF or
 * UseWpf property equals "true" in any letter case.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Flavours;

namespace JetBrains.Rider.Backend.Features.Wpf
{
  public static class WpfUtils
  {
    public static bool IsWpfProject([NotNull] this IProject project)
    {
      if (project.HasFlavour<WPFProjectFlavor>())
        return true;

      return project.GetRequestedProjectProperties("UseWPF")
        .Concat(project.GetRequestedProjectProperties("UseWpf"))
        .Any(value => string.Equals(value, "true", StringComparison.OrdinalIgnoreCase));
    }
  }
}

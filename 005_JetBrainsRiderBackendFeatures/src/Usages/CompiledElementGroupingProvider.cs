/*
 * Builds the usage-group label for usages found in compiled code when usages are grouped by
 * physical directory. Such an occurrence is labelled with the display name of its element's module
 * and an assembly icon. Any other occurrence type or grouping kind gets null.
 */
using System;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [ShellComponent]
  public class CompiledElementGroupingProvider : ProjectItemRule.ICustomProjectItemProvider
  {
    private readonly Lazy<IconModel> myIcon;

    public CompiledElementGroupingProvider(
      IconHost iconHost)
    {
      // The icon is transformed only on first use and then reused for every group this component
      // creates.
      myIcon = new Lazy<IconModel>(() => iconHost.Transform(JetBrains.ProjectModel.Resources.ProjectModelThemedIcons.Assembly.Id));
    }

    public RdUsageGroupTextAndIcon? GetUsageGroup(IOccurrence occurrence, ProjectItemKind kind,
      bool takeParent)
    {
      if (occurrence is CompiledElementOccurrence compiledElementOccurrence &&
          kind == ProjectItemKind.PHYSICAL_DIRECTORY)
      {
        var declaredElement = compiledElementOccurrence.Element;
        // An occurrence with no element produces no group.
        if (declaredElement == null)
          return null;

        return new RdUsageGroupTextAndIcon(declaredElement.Module.DisplayName, myIcon.Value);
      }

      return null;
    }
  }
}

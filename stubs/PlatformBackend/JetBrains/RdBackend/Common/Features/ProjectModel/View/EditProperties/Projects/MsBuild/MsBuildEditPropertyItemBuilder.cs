// Stand-in for the vendor platform's MsBuildEditPropertyItemBuilder: items of the IDE's editor of a
// project's properties bound to MSBuild properties of the project.
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public static class MsBuildEditPropertyItemBuilder
  {
    /// <summary>The section with a combo box of the values for the property of the name, which shows the property's evaluated value.</summary>
    public static RdEditPropertySection AddComboBox(RdEditPropertySection section, Dictionary<string, RdCalculateProperty> properties,
      string propertyName, string title, List<RdEditPropertyItemComboBoxValue> values)
    {
      var value = properties != null && properties.TryGetValue(propertyName, out var property) ? property.Value : null;
      section.Items.Add(new RdEditPropertyItemComboBox(propertyName, title, values, value));
      return section;
    }
  }
}

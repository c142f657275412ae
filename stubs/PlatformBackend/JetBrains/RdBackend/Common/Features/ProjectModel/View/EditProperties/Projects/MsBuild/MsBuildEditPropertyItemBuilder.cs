// Stand-in for the vendor platform's MsBuildEditPropertyItemBuilder: items of a section of a project's
// properties that edit an MSBuild property of the id, showing its evaluated value (its default where the
// project has none); each gives back the section.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public static class MsBuildEditPropertyItemBuilder
  {
    private static string ValueOf(Dictionary<string, RdCalculateProperty> properties, string name) =>
      properties.TryGetValue(name, out var property) ? property.ActiveValue.EvaluatedValue : null;

    public static RdEditPropertySection Add(this RdEditPropertySection section, RdEditPropertyItem item)
    {
      section.Items.Add(item);
      return section;
    }

    public static RdEditPropertySection Add(this RdEditPropertySection section, IEnumerable<RdEditPropertyItem> items)
    {
      foreach (var item in items) section.Items.Add(item);
      return section;
    }

    public static RdEditPropertySection AddTextBox(this RdEditPropertySection section, Dictionary<string, RdCalculateProperty> properties, string name, string caption,
      bool isFolder = false, RdEditPropertyBinding enableBinding = null) =>
      section.Add(EditPropertyItemBuilder.TextBox(ValueOf(properties, name) ?? "", caption, name, binding: enableBinding));

    public static RdEditPropertySection AddTextBoxWithBrowseButton(this RdEditPropertySection section, Dictionary<string, RdCalculateProperty> properties, string name,
      string caption, bool isFolder, RdEditPropertyBinding binding = null)
    {
      var item = new RdEditPropertyItemTextBox(name, caption, binding, true, true, isFolder, null, null);
      item.Value.Value = ValueOf(properties, name) ?? "";
      return section.Add(item);
    }

    public static RdEditPropertySection AddComboBox(this RdEditPropertySection section, Dictionary<string, RdCalculateProperty> properties, string name, string caption,
      List<RdEditPropertyItemComboBoxValue> values, RdEditPropertyItemComboBoxValue defaultValue = null, RdEditPropertyBinding binding = null)
    {
      var value = ValueOf(properties, name);
      var selected = values.FirstOrDefault(v => string.Equals(v.Id, value, StringComparison.OrdinalIgnoreCase)) ?? defaultValue;
      return section.Add(EditPropertyItemBuilder.ComboBox(values, selected, caption, name, binding));
    }

    public static RdEditPropertySection AddCheckBox(this RdEditPropertySection section, Dictionary<string, RdCalculateProperty> properties, string name, string caption,
      RdEditPropertyBinding binding = null)
    {
      var value = ValueOf(properties, name);
      return section.Add(EditPropertyItemBuilder.CheckBox(string.Equals(value, "true", StringComparison.OrdinalIgnoreCase), caption, name, binding));
    }

    /// <summary>A check box that is checked while the property is false (an absent property counts as false); the
    /// preserver writes it as any item, its value read inverted.</summary>
    public static RdEditPropertySection AddInvertedCheckBox(this RdEditPropertySection section, Dictionary<string, RdCalculateProperty> properties, string name,
      string caption, IMsBuildPreserver preserver, RdEditPropertyBinding binding = null)
    {
      var value = ValueOf(properties, name);
      var item = new RdEditPropertyItemCheckBox(name, caption, binding, true, true);
      item.Value.Value = value == null || !string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
      return section.Add(item);
    }
  }
}

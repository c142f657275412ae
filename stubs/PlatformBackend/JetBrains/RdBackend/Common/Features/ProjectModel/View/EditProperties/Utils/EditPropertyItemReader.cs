// Stand-in for the vendor platform's EditPropertyItemReader: the value that an item of a project's
// properties holds: a text box's text, the id of a combo box's choice, a check box's "true" or
// "false" (inverted where it shows the property's opposite); null for items without a value.
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils
{
  public static class EditPropertyItemReader
  {
    public static string GetNewPropertyValue(RdEditPropertyItem item) => item switch
    {
      RdEditPropertyItemTextBox textBox => textBox.Value.Value,
      RdEditPropertyItemComboBox comboBox => comboBox.Value.Value?.Id,
      RdEditPropertyItemCheckBox checkBox => (checkBox.Value.Value ^ checkBox.IsInverted) ? "true" : "false",
      _ => null
    };

    public static string GetNewOrInitialPropertyValue(RdEditPropertyItem item, string initialValue = null) => GetNewPropertyValue(item) ?? initialValue;
  }
}

// Stand-in for the vendor platform's EditPropertyItemBuilder: the sections and items of a project's
// properties, and the bindings of items to the values of others (a value may name several,
// '#'-separated).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils
{
  public static class EditPropertyItemBuilder
  {
    public static RdEditPropertySection Section(string title) => new RdEditPropertySection(title);

    public static RdEditPropertyItemTextBox TextBox(string value, string caption, string id, bool isEnable = true, RdEditPropertyBinding binding = null)
    {
      var item = new RdEditPropertyItemTextBox(id, caption, binding, isEnable, false, false, null, null);
      item.Value.Value = value;
      return item;
    }

    public static RdEditPropertyItemTextBox TextBoxWithAction(string value, string caption, string actionId, string actionText, string id, RdEditPropertyBinding binding = null)
    {
      var item = new RdEditPropertyItemTextBox(id, caption, binding, true, false, false, actionId, actionText);
      item.Value.Value = value;
      return item;
    }

    public static RdEditPropertyItemComboBox ComboBox(List<RdEditPropertyItemComboBoxValue> values, RdEditPropertyItemComboBoxValue selected, string caption, string id,
      RdEditPropertyBinding enableBinding = null)
    {
      var item = new RdEditPropertyItemComboBox(id, caption, enableBinding, values);
      item.Value.Value = selected;
      return item;
    }

    /// <summary>A check box (an advanced one is shown as any other here).</summary>
    public static RdEditPropertyItemCheckBox CheckBox(bool isChecked, string caption, string id, RdEditPropertyBinding binding = null, bool isAdvanced = false)
    {
      var item = new RdEditPropertyItemCheckBox(id, caption, binding, true, false);
      item.Value.Value = isChecked;
      return item;
    }

    public static RdEditPropertyItemCheckBox ReadOnlyCheckBox(bool isChecked, string caption, string id, RdEditPropertyBinding binding = null)
    {
      var item = new RdEditPropertyItemCheckBox(id, caption, binding, false, false);
      item.Value.Value = isChecked;
      return item;
    }

    /// <summary>A text to read (every text is read-only here).</summary>
    public static RdEditPropertyItemText Text(string text, string caption, string id = null, RdEditPropertyBinding enableBinding = null, bool readOnly = false) =>
      new RdEditPropertyItemText(id ?? caption, caption, enableBinding, text ?? "");

    public static RdEditPropertyItemActionLink ActionLink(string text, string actionId, string actionArgument, RdEditPropertyBinding binding = null) =>
      new RdEditPropertyItemActionLink(actionId, text, binding, actionId, actionArgument);

    public static RdEditPropertyVisibleBinding VisibleBinding(string elementId, string value) => new RdEditPropertyVisibleBinding(Condition(elementId, value));

    public static RdEditPropertyEnableBinding EnableBinding(string elementId, string value) => new RdEditPropertyEnableBinding(Condition(elementId, value));

    private static RdEditPropertyBindingCondition Condition(string elementId, string value)
    {
      var values = value.Split('#');
      return values.Length == 1 ? new RdEditPropertyBindingElementCondition(elementId, value)
        : new RdEditPropertyBindingNotCondition(new RdEditPropertyBindingAndCondition(values
          .Select(v => (RdEditPropertyBindingCondition)new RdEditPropertyBindingNotCondition(new RdEditPropertyBindingElementCondition(elementId, v))).ToList()));
    }
  }
}

// Stand-in for the vendor platform's combo boxes made from a data-flow property and its items: a
// choice that follows the property both ways while a lifetime lasts.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeComboBoxExtensions
  {
    /// <summary>
    /// A choice of the items, each shown as the presenter gives it: choosing one gives the property
    /// that item, and the property's value chooses its item.
    /// </summary>
    public static BeComboBox GetBeComboBox<TItem, TPresentation>(this IProperty<TItem> property, Lifetime lifetime,
      IEnumerable<TItem> items, PresentComboItem<TItem, TPresentation> presenter)
    {
      var choices = items.ToArray();
      var comboBox = new BeComboBox("", choices.Select(item => presenter(lifetime, item, new ComboItemProperties())?.ToString() ?? "").ToList());
      comboBox.SelectedIndex.Value = Array.FindIndex(choices, item => EqualityComparer<TItem>.Default.Equals(item, property.Value));
      property.Change.Advise_HasNew(lifetime, args =>
        comboBox.SelectedIndex.Value = Array.FindIndex(choices, item => EqualityComparer<TItem>.Default.Equals(item, args.New)));
      comboBox.SelectedIndex.Change.Advise(lifetime, index =>
      {
        if (index >= 0 && index < choices.Length) property.Value = choices[index];
      });
      return comboBox;
    }

    /// <summary>
    /// A choice of the texts that also offers the property's own value where it is none of them:
    /// choosing one gives the property that text, and the property's value chooses its item.
    /// </summary>
    public static BeComboBox GetEditableBeComboBox(this IProperty<string> property, Lifetime lifetime, IEnumerable<string> items)
    {
      var choices = items.ToList();
      if (!string.IsNullOrEmpty(property.Value) && !choices.Contains(property.Value)) choices.Add(property.Value);
      return property.GetBeComboBox<string, string>(lifetime, choices, (_, item, _) => item);
    }

    /// <summary>A choice of the values of the property's enum, each shown by the text of the label that the presenter gives it.</summary>
    public static BeComboBox GetBeComboBoxFromEnum<TEnum>(this IProperty<TEnum> property, Lifetime lifetime, PresentComboItem<TEnum, BeControl> presenter)
      where TEnum : struct, Enum =>
      property.GetBeComboBox<TEnum, string>(lifetime, Enum.GetValues<TEnum>(), (lt, value, properties) =>
        presenter(lt, value, properties) is BeLabel label ? label.Text : value.ToString());
  }
}

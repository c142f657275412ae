// Stand-in for the vendor platform's controls of the IDE made from a data-flow property: a choice of
// radio buttons or of the items of a list, each following the property both ways while a lifetime
// lasts.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.Properties
{
  public static class BePropertyControlsEx
  {
    /// <summary>The text box that tells, while its text is empty, that it must not be.</summary>
    public static BeTextBox WithTextNotEmpty(this BeTextBox textBox, Lifetime lifetime) =>
      JetBrains.IDE.UI.Extensions.Validation.BeValidationEx.WithTextNotEmpty(textBox, lifetime, null, ValidationStates.error);

    /// <summary>
    /// A button of each choice, under the header where there is one, with its label and the controls
    /// under it: choosing one gives the property the choice's value, and the property's value chooses
    /// the first choice of that value.
    /// </summary>
    public static BeRadioGroup GetBeRadioGroup<TValue, TChoice>(this IProperty<TValue> property, Lifetime lifetime, string header,
      TChoice[] choices, Func<TChoice, TValue> toValue, Func<TChoice, BeControl> label, Func<TChoice, BeControl> content)
    {
      var group = new BeRadioGroup(header);
      foreach (var choice in choices)
      {
        group.Labels.Add(label(choice));
        group.Contents.Add(content(choice));
      }
      property.Change.Advise_HasNew(lifetime, args =>
      {
        var index = Array.FindIndex(choices, choice => EqualityComparer<TValue>.Default.Equals(toValue(choice), args.New));
        if (index >= 0) group.SelectedIndex.Value = index;
      });
      group.SelectedIndex.Change.Advise(lifetime, index =>
      {
        if (index >= 0 && index < choices.Length) property.Value = toValue(choices[index]);
      });
      return group;
    }

    /// <summary>
    /// A choice of the list's items, each drawn by the presenter (given the item and its index),
    /// which follows the list while the lifetime lasts: choosing an item gives the property the
    /// item's value, and the property's value chooses the first item of that value.
    /// </summary>
    public static BeComboBox GetBeComboBox<TValue, TItem>(this IProperty<TValue> property, Lifetime lifetime, IListEvents<TItem> items,
      Func<TItem, TValue> itemConverter, Func<Lifetime, TItem, int, BeControl> itemPresenter)
    {
      var comboBox = new BeComboBox("", new List<string>());
      var presentations = new SequentialLifetimes(lifetime);

      void SelectValue()
      {
        var index = items.ToList().FindIndex(item => EqualityComparer<TValue>.Default.Equals(itemConverter(item), property.Value));
        comboBox.SelectedIndex.Value = index;
      }

      void Present()
      {
        var itemsLifetime = presentations.Next();
        comboBox.Presentations.Clear();
        var index = 0;
        foreach (var item in items.ToList()) comboBox.Presentations.Add(itemPresenter(itemsLifetime, item, index++));
        if (property.HasValue) SelectValue();
      }

      Present();
      items.AddRemove.Advise(lifetime, _ => Present());
      property.Change.Advise_HasNew(lifetime, _ => SelectValue());
      comboBox.SelectedIndex.Change.Advise(lifetime, index =>
      {
        var current = items.ToList();
        if (index >= 0 && index < current.Count) property.Value = itemConverter(current[index]);
      });
      return comboBox;
    }

    /// <summary>A choice of the values of the property's enum, each shown as the presentation gives it (from the value and its index), following the property both ways.</summary>
    public static BeComboBox GetBeComboBoxFromEnum<TEnum>(this IProperty<TEnum> property, Lifetime lifetime, Func<Lifetime, TEnum, int, string> presentation) where TEnum : struct, Enum
    {
      var values = Enum.GetValues<TEnum>();
      var comboBox = new BeComboBox("", values.Select((value, index) => presentation(lifetime, value, index)).ToList());
      comboBox.SelectedIndex.Value = Array.IndexOf(values, property.Value);
      property.Change.Advise_HasNew(lifetime, args => comboBox.SelectedIndex.Value = Array.IndexOf(values, args.New));
      comboBox.SelectedIndex.Change.Advise(lifetime, index =>
      {
        if (index >= 0 && index < values.Length) property.Value = values[index];
      });
      return comboBox;
    }
  }
}

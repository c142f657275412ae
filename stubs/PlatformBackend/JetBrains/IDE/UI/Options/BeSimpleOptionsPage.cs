// Stand-in for the vendor platform's BeSimpleOptionsPage: an options page whose controls the IDE
// draws from the backend's model: the controls that the page adds, one below the other, each bound
// to its settings entry (a change in the IDE is written to the entry).
using System;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Options
{
  public class BeSimpleOptionsPage : IOptionsPage
  {
    public BeSimpleOptionsPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext,
      bool wrapInVerticalStackPanel = false)
    {
      Lifetime = lifetime;
      OptionsSettingsSmartContext = optionsSettingsSmartContext;
    }

    public Lifetime Lifetime { get; }
    public OptionsSettingsSmartContext OptionsSettingsSmartContext { get; }

    /// <summary>The page's controls, one below the other.</summary>
    public BeVerticalGrid Content { get; } = new BeVerticalGrid();

    public virtual bool OnOk() => true;

    public void AddControl(BeControl control) => Content.Items.Add(control);

    public void AddSpacer() => AddControl(new BeSpacer());

    public void AddHeader(string text) => AddControl(new BeLabel(text, true));

    public void AddText(string text) => AddControl(new BeLabel(text, false));

    public BeCheckbox AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, string text)
    {
      var checkbox = new BeCheckbox(text);
      OptionsSettingsSmartContext.SetBinding(Lifetime, entry, checkbox.Property);
      AddControl(checkbox);
      return checkbox;
    }

    public BeSpinner AddIntOption<TKey>(Expression<Func<TKey, int>> entry, string text, int minValue = 0, int maxValue = int.MaxValue)
    {
      var spinner = new BeSpinner(text, minValue, maxValue);
      spinner.Value.Value = Math.Clamp(OptionsSettingsSmartContext.GetValue(entry), minValue, maxValue);
      spinner.Value.Change.Advise(Lifetime, value => OptionsSettingsSmartContext.SetValue(entry, Math.Clamp(value, minValue, maxValue)));
      AddControl(spinner);
      return spinner;
    }

    public BeCheckbox AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, JetBrains.UI.RichText.RichText text) => AddBoolOption(entry, text.Text);

    /// <summary>A choice of the values of the entry's enum but the excluded ones, by name.</summary>
    public BeComboBox AddComboEnum<TKey, TEnum>(Expression<Func<TKey, TEnum>> entry, string text, params TEnum[] excluded) where TEnum : struct, Enum
    {
      var values = Enum.GetValues<TEnum>().Except(excluded).ToArray();
      var comboBox = new BeComboBox(text, values.Select(value => value.ToString()).ToList());
      comboBox.SelectedIndex.Value = Array.IndexOf(values, OptionsSettingsSmartContext.GetValue(entry));
      comboBox.SelectedIndex.Change.Advise(Lifetime, index =>
      {
        if (index >= 0 && index < values.Length) OptionsSettingsSmartContext.SetValue(entry, values[index]);
      });
      AddControl(comboBox);
      return comboBox;
    }
  }
}

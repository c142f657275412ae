// Stand-in for the vendor platform's SimpleOptionsPage: an options page of options, one below the
// other, each at its indent; the options that a page adds are bound to their settings entries.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions
{
  public class SimpleOptionsPage : IOptionsPage
  {
    private readonly Lifetime myLifetime;
    private readonly OptionsSettingsSmartContext mySettings;

    public SimpleOptionsPage() { }

    public SimpleOptionsPage(Lifetime lifetime, OptionsSettingsSmartContext optionsSettingsSmartContext)
    {
      myLifetime = lifetime;
      mySettings = optionsSettingsSmartContext;
    }

    public IList<IOptionEntity> OptionEntities { get; } = new List<IOptionEntity>();
    public IDictionary<IOptionEntity, int> OptionIndents { get; } = new Dictionary<IOptionEntity, int>();

    public virtual bool OnOk() => true;

    /// <summary>A text box that shows the string entry and writes its changes to it.</summary>
    protected StringOptionViewModel AddStringOption<TKey>(Expression<Func<TKey, string>> entry, string text, string toolTipText)
    {
      var option = new StringOptionViewModel(myLifetime, text, toolTipText, false);
      mySettings.SetBinding(myLifetime, entry, option.StringProperty);
      OptionEntities.Add(option);
      return option;
    }

    /// <summary>A check box that shows the entry, a bool, and writes its changes to it.</summary>
    protected BoolOptionViewModel AddBoolOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, string text)
    {
      var option = new BoolOptionViewModel(myLifetime, text, null);
      mySettings.SetBinding(myLifetime, (Expression<Func<TKey, bool>>) (object) entry, option.CheckedProperty);
      OptionEntities.Add(option);
      return option;
    }

    /// <summary>The same, with the check box's tooltip.</summary>
    protected BoolOptionViewModel AddBoolOption<TKey>(Expression<Func<TKey, bool>> entry, string text, string toolTipText)
    {
      var option = new BoolOptionViewModel(myLifetime, text, toolTipText);
      mySettings.SetBinding(myLifetime, entry, option.CheckedProperty);
      OptionEntities.Add(option);
      return option;
    }

    protected HeaderOptionViewModel AddHeader(string text)
    {
      var header = new HeaderOptionViewModel(myLifetime, text);
      OptionEntities.Add(header);
      return header;
    }

    /// <summary>A combo box of the points' texts; the chosen point's value is the entry's.</summary>
    protected ComboOptionViewModel AddComboOption<TKey, TValue>(Expression<Func<TKey, TValue>> entry, string caption, params RadioOptionPoint[] points)
    {
      var option = new ComboOptionViewModel(myLifetime, caption, null, null, null);
      foreach (var point in points) option.Points.Add(new ComboOptionPoint(point.Text, point.ToolTip ?? ""));
      option.SelectedValue.Value = Array.Find(points, point => Equals(point.Value, mySettings.GetValue(entry)))?.Text;
      DataFlow.PropertyChangeEx.Advise_HasNew(option.SelectedValue.Change, myLifetime, args =>
      {
        var point = Array.Find(points, p => p.Text == args.New);
        if (point != null) mySettings.SetValue(entry, (TValue) point.Value);
      });
      OptionEntities.Add(option);
      return option;
    }

    /// <summary>A combo box of the names of the enum's values, with the caption before it and a linked text after it.</summary>
    protected ComboEnumWithCaptionViewModelBase AddComboEnum<TKey, TEnum>(Expression<Func<TKey, TEnum>> entry, string caption,
      string textSuffix = null, string urlSuffix = null) where TEnum : struct, Enum
    {
      var option = new ComboEnumOption(myLifetime, caption, textSuffix, urlSuffix, Enum.GetNames<TEnum>());
      option.PresentedValue.Value = mySettings.GetValue(entry).ToString();
      DataFlow.PropertyChangeEx.Advise_HasNew(option.PresentedValue.Change, myLifetime, args =>
      {
        if (Enum.TryParse<TEnum>(args.New, out var value)) mySettings.SetValue(entry, value);
      });
      OptionEntities.Add(option);
      return option;
    }

    private sealed class ComboEnumOption : ComboEnumWithCaptionViewModelBase
    {
      public ComboEnumOption(Lifetime lifetime, string caption, string textSuffix, string urlSuffix, IEnumerable<string> values)
        : base(lifetime, caption, textSuffix, urlSuffix, values) { }
    }
  }
}

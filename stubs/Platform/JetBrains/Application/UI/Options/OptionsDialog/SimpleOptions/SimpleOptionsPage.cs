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
  }
}

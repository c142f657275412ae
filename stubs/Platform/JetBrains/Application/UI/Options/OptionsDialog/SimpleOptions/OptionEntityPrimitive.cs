// Stand-in for the vendor platform's OptionEntityPrimitive: an option of a simple options page that
// can be enabled and shown, and the words that the options' search finds it by.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions
{
  public abstract class OptionEntityPrimitive : IOptionEntity
  {
    protected OptionEntityPrimitive(Lifetime lifetime)
    {
      IsEnabledProperty = new Property<bool>(lifetime, "IsEnabled", true);
      IsVisibleProperty = new Property<bool>(lifetime, "IsVisible", true);
    }

    public IProperty<bool> IsEnabledProperty { get; }
    public IProperty<bool> IsVisibleProperty { get; }

    public abstract IEnumerable<OptionsPageKeyword> GetKeywords();
  }
}

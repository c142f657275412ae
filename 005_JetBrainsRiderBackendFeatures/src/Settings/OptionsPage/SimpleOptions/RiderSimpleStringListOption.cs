/*
 * Option entity that carries a string-set store and a title. The title is its single search
 * keyword, so the option is found only by that text.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  public class RiderSimpleStringListOption : OptionEntityPrimitive
  {
    public readonly IStringSetStore Store;
    public readonly string Title;

    public RiderSimpleStringListOption(Lifetime lifetime, string title, IStringSetStore store) : base(lifetime)
    {
      Store = store;
      this.Title = title;
    }

    public override IEnumerable<OptionsPageKeyword> GetKeywords()
    {
      yield return new OptionsPageKeyword(Title);
    }
  }
}

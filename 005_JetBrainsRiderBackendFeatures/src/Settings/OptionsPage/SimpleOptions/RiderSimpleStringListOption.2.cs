/*
 * An option entity for a list of strings. It holds a title and an IStringSetStore in public
 * fields.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Options;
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
      Title = title;
    }

    /// <summary>
    /// Yields exactly one keyword, the title, so an options search finds this option only by that
    /// text.
    /// </summary>
    public override IEnumerable<OptionsPageKeyword> GetKeywords()
    {
      yield return new OptionsPageKeyword(Title);
    }
  }
}

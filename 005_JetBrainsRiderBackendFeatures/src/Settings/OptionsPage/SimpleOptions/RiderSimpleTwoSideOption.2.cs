/*
 * Pairs two option entities, Left and Right, into a single option entity that keeps both in public
 * fields.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  public class RiderSimpleTwoSideOption : OptionEntityPrimitive
  {
    public readonly OptionEntityPrimitive Left;
    public readonly OptionEntityPrimitive Right;

    public RiderSimpleTwoSideOption(Lifetime lifetime, OptionEntityPrimitive left, OptionEntityPrimitive right) : base(lifetime)
    {
      Left = left;
      Right = right;
    }

    /// <summary>
    /// The search keywords are Left's keywords followed by Right's, so searching for either part's
    /// terms finds the pair.
    /// </summary>
    public override IEnumerable<JetBrains.Application.UI.Options.OptionsPageKeyword> GetKeywords()
    {
      return CollectionUtil.EnumerateAll(Left.GetKeywords(), Right.GetKeywords());
    }
  }
}

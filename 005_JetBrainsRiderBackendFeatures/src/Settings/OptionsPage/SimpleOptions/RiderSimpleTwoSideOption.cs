/*
 * Option entity that pairs two other entities, a left side and a right side.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  public class RiderSimpleTwoSideOption : OptionEntityPrimitive
  {
    public readonly OptionEntityPrimitive Left;
    public readonly OptionEntityPrimitive Right;

    public RiderSimpleTwoSideOption(Lifetime lifetime, OptionEntityPrimitive left, OptionEntityPrimitive right)
      : base(lifetime)
    {
      Left = left;
      Right = right;
    }

    public override IEnumerable<OptionsPageKeyword> GetKeywords()
    {
      // Yields the left side's keywords and then the right side's, so a search that matches either
      // side finds the pair.
      return CollectionUtil.EnumerateAll(
        Left.GetKeywords(),
        Right.GetKeywords());
    }
  }
}

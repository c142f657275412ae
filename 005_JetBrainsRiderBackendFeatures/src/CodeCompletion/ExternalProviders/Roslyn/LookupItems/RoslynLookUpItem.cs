/*
 * Completion entry for items from an external provider: it shows the given text and icon, carries
 * a fixed description, and inserts or replaces using the optional suffix.
 */
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.CodeCompletion.ExternalProviders.Roslyn.LookupItems {
  public sealed class RoslynLookUpItem : ExternalLookupItemBase {
    private readonly RichTextBlock Description;

    public override RichTextBlock GetDescription() {
      return Description;
    }
    
    public RoslynLookUpItem(string text, TextLookupRanges ranges, IconId iconId, string suffix = null)
    {
      Description = new RichTextBlock("Roslyn Look Up Item");
      Text = text;
      Image = iconId;
      Ranges = ranges;
      var suffixNotNull = suffix ?? string.Empty;
      InsertText = suffixNotNull;
      ReplaceText = suffixNotNull;
      // The caret goes after the suffix: a suffix of "()" gives offset 2, and a null suffix gives
      // 0 with empty text.
      ReplaceCaretOffset = InsertCaretOffset = suffix?.Length ?? 0;
      // The sort key is the text with "A" in front, so "Foo" sorts as "AFoo".
      this.Placement.OrderString = "A" + text;
    }
                
    public override IconId Image { get; }
    
  }
}

// Stand-in for the vendor platform's TextLookupItemBase: a completion item that puts its text (and
// a suffix, with the caret after it) into the document's ranges.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems.Impl
{
  public abstract class TextLookupItemBase : ILookupItem
  {
    public string Text { get; protected set; }
    public virtual IconId Image => null;
    public TextLookupRanges Ranges { get; protected set; }
    public string InsertText { get; protected set; }
    public string ReplaceText { get; protected set; }
    public int InsertCaretOffset { get; protected set; }
    public int ReplaceCaretOffset { get; protected set; }
    public LookupItemPlacement Placement { get; } = new LookupItemPlacement();
    public virtual bool AsyncBehaviorAllowed => true;
    public JetBrains.UI.RichText.RichText DisplayName => new JetBrains.UI.RichText.RichText(Text);
    public override string ToString() => Text;
  }
}

// Stand-in for the vendor platform's QuickDocTitleAndText: the title and the text of a documentation page.
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public class QuickDocTitleAndText
  {
    public static QuickDocTitleAndText Empty => new QuickDocTitleAndText(null, null);
    public QuickDocTitleAndText(RichText text, RichText title) { Text = text; Title = title; }
    public RichText Text { get; }
    public RichText Title { get; }
  }
}

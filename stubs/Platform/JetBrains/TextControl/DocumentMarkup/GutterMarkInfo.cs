// Stand-in for the vendor platform's GutterMarkInfo: what a highlighter shows in the gutter, its
// tooltip, and what a click or a hover on it does.
using JetBrains.UI.RichText;

namespace JetBrains.TextControl.DocumentMarkup
{
  public abstract class GutterMarkInfo
  {
    public virtual RichText RichText => null;
    public virtual void OnClick() { }
    public virtual IGutterMarkHoverHandler GetHoverHandler() => null;
  }
}

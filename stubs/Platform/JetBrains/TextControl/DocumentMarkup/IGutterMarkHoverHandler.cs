// Stand-in for the vendor platform's handler of the pointer over a gutter mark, while it hovers.
using JetBrains.Lifetimes;

namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IGutterMarkHoverHandler
  {
    void OnHover(Lifetime hoverLifetime);
  }
}

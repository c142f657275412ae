// Stand-in for the vendor platform's BulbIndicatorContext: the text control that a bulb's indicator
// belongs to.
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public class BulbIndicatorContext
  {
    public BulbIndicatorContext(ITextControl textControl)
    {
      TextControl = textControl;
    }

    public ITextControl TextControl { get; }
  }
}

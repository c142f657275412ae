// Stand-in for the vendor platform's suppressor of a document's markup: while suppressed, changes
// of the markup are held back from the IDE, for as long as the lifetime of each suppression.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.TextControl.DocumentMarkup
{
  public class DocumentMarkupSuppressor
  {
    private int myCount;

    public IViewableProperty<bool> IsSuppressed { get; } = new ViewableProperty<bool>(false);

    public void Suppress(Lifetime lifetime, string reason)
    {
      lock (this) IsSuppressed.Value = ++myCount > 0;
      lifetime.OnTermination(() => { lock (this) IsSuppressed.Value = --myCount > 0; });
    }
  }
}

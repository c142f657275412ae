// Stand-in for the vendor platform's IBulbItemsProvider: a provider of the items of the bulb menu at the caret of an
// editor, in the order of its priority; it may compute data before the collection, and add items after it.
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public interface IBulbItemsProvider
  {
    int Priority { get; }
    object PreExecute(ITextControl textControl, Lifetime lifetime);
    void CollectActions(IntentionsBulbItems intentionsBulbItems, BulbItemsCache bulbItemsCache, ITextControl textControl, Lifetime caretPositionLifetime,
      IPsiSourceFile psiSourceFile, object precalculatedData);
    void CollectSyncResults(object data, IntentionsBulbItems intentionsBulbItems, ITextControl textControl);
  }
}

/*
 * Remembers the last content string recorded for each live object without keeping that object
 * alive: an entry disappears once its key object is garbage collected.
 */
using System.Runtime.CompilerServices;

namespace LanraRio.Wpf;

internal sealed class AppliedContentTracker
{
  readonly ConditionalWeakTable<object, Entry> myStore = new();

  public bool TryGet(object instance, out string content)
  {
    if (instance != null && myStore.TryGetValue(instance, out var entry))
    {
      content = entry.Value;
      return true;
    }

    content = null;
    return false;
  }

  public void Set(object instance, string content)
  {
    if (instance is null) return;
    // Null instances are ignored, and a repeated Set on the same instance overwrites the value in
    // its existing entry.
    myStore.GetValue(instance, _ => new Entry()).Value = content;
  }

  sealed class Entry { public volatile string Value; }
}

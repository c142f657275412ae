// Stand-in for the vendor platform's PropertyBag: named values that live as long as their owner.
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public class PropertyBag
  {
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, object> myValues = new();

    public PropertyBag(Lifetime lifetime, string name)
    {
      lifetime.OnTermination(() => myValues.Clear());
    }

    public T GetValue<T>(string key) => myValues.TryGetValue(key, out var value) ? (T)value : default;
    public void SetValue<T>(string key, T value) => myValues[key] = value;
  }
}

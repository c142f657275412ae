// Stand-in for the vendor platform's UserDataHolder: data of its users by key, safe to use from
// several threads.
using System.Collections.Concurrent;

namespace JetBrains.Util
{
  public class UserDataHolder : IUserDataHolder
  {
    private readonly ConcurrentDictionary<object, object> myData = new();

    public T GetData<T>(Key<T> key) where T : class => myData.TryGetValue(key, out var value) ? (T)value : null;

    public void PutData<T>(Key<T> key, T value) where T : class
    {
      if (value == null)
        myData.TryRemove(key, out _);
      else
        myData[key] = value;
    }
  }
}

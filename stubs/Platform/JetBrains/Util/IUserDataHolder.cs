// Stand-in for the vendor platform's IUserDataHolder: an object that carries data of its users, by
// key.
namespace JetBrains.Util
{
  public interface IUserDataHolder
  {
    /// <summary>The data under the key; null when there is none.</summary>
    T GetData<T>(Key<T> key) where T : class;

    /// <summary>Puts the data under the key (null removes it).</summary>
    void PutData<T>(Key<T> key, T value) where T : class;
  }
}

// Stand-in for the vendor platform's Key: a typed key for values kept in a user-data holder.
namespace JetBrains.Util
{
  public class Key<T> where T : class
  {
    public Key(string name) => Name = name;

    public string Name { get; }

    public override string ToString() => Name;
  }
}

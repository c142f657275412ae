// Stand-in for the vendor platform's PropertyId: the id of a data-flow property or collection.
namespace JetBrains.DataFlow
{
  public sealed class PropertyId<T>
  {
    public PropertyId(string id) { Id = id; }

    public string Id { get; }
    public override string ToString() => Id;
  }
}

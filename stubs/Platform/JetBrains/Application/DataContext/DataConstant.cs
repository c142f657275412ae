// Stand-in for the vendor platform's DataConstant: the key of one kind of data in a data context.
namespace JetBrains.Application.DataContext
{
  public class DataConstant<T> where T : class
  {
    public DataConstant(string id) { Id = id; }

    public string Id { get; }

    public override string ToString() => Id;
  }
}

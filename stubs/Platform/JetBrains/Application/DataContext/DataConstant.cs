// Stand-in for the vendor platform's DataConstant: a kind of data of a data context, by name.
namespace JetBrains.Application.DataContext
{
  public class DataConstant<T> where T : class
  {
    public DataConstant(string name) { Name = name; }

    public string Name { get; }
    public string Id => Name;

    public override string ToString() => Name;
  }
}

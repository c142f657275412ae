// Stand-in for the vendor platform's DataRule: a value of a data constant, by name.

namespace JetBrains.Application.DataContext
{
  public class DataRule<T> : IDataRule where T : class
  {
    private readonly System.Lazy<T> myValue;

    public DataRule(string name, DataConstant<T> constant, T value)
    {
      Name = name;
      Constant = constant;
      myValue = new System.Lazy<T>(value);
    }

    /// <summary>A rule whose value is worked out (once) when a context is asked for it.</summary>
    public DataRule(string name, DataConstant<T> constant, System.Func<IDataContext, T> value)
    {
      Name = name;
      Constant = constant;
      myValue = new System.Lazy<T>(() => value(null));
    }

    public string Name { get; }
    public DataConstant<T> Constant { get; }
    public T Value => myValue.Value;
    string IDataRule.ConstantName => Constant.Name;
    object IDataRule.Value => Value;
  }
}

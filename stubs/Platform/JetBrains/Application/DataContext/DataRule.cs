// Stand-in for the vendor platform's DataRule: a value of a data constant, by name.

namespace JetBrains.Application.DataContext
{
  public class DataRule<T> : IDataRule where T : class
  {
    public DataRule(string name, DataConstant<T> constant, T value)
    {
      Name = name;
      Constant = constant;
      Value = value;
    }

    public string Name { get; }
    public DataConstant<T> Constant { get; }
    public T Value { get; }
    string IDataRule.ConstantName => Constant.Name;
    object IDataRule.Value => Value;
  }
}

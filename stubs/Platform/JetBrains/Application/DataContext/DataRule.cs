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

    /// <summary>A rule whose value is worked out when a context is asked for it: in that context, or
    /// (once, without one) where its value is read on its own.</summary>
    public DataRule(string name, DataConstant<T> constant, System.Func<IDataContext, T> value)
    {
      Name = name;
      Constant = constant;
      myValue = new System.Lazy<T>(() => value(null));
      myEvaluate = value;
    }

    private readonly System.Func<IDataContext, T> myEvaluate;
    /// <summary>Rules of higher priority are asked first.</summary>
    protected double myPriority;
    public double Priority => myPriority;

    public string Name { get; }
    public DataConstant<T> Constant { get; }
    public T Value => myValue.Value;
    string IDataRule.ConstantName => Constant.Name;
    object IDataRule.Value => Value;
    object IDataRule.Evaluate(IDataContext context) => myEvaluate != null ? myEvaluate(context) : Value;
  }
}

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

    /// <summary>A rule that evaluates its value in the context that asks for it (null: it has none there).</summary>
    public DataRule(string name, DataConstant<T> constant, System.Func<IDataContext, T> evaluate)
    {
      Name = name;
      Constant = constant;
      myEvaluate = evaluate;
    }

    private readonly System.Func<IDataContext, T> myEvaluate;
    /// <summary>Rules of higher priority are asked first.</summary>
    protected double myPriority;
    public double Priority => myPriority;

    public string Name { get; }
    public DataConstant<T> Constant { get; }
    public T Value { get; }
    string IDataRule.ConstantName => Constant.Name;
    object IDataRule.Value => Value;
    object IDataRule.Evaluate(IDataContext context) => myEvaluate != null ? myEvaluate(context) : Value;
  }
}

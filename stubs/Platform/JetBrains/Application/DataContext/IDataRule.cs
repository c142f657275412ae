// Stand-in for the vendor platform's IDataRule: a value that a data context gives for a constant.

namespace JetBrains.Application.DataContext
{
  public interface IDataRule
  {
    string ConstantName { get; }
    object Value { get; }
    /// <summary>The rule's value in a data context.</summary>
    object Evaluate(IDataContext context) => Value;
  }
}

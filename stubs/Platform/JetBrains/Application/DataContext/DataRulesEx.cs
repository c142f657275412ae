// Stand-in for the vendor platform's DataRulesEx: adds a rule to a list of data rules.
namespace JetBrains.Application.DataContext
{
  public static class DataRulesEx
  {
    /// <summary>The list with one more rule.</summary>
    public static DataRules AddRule<T>(this DataRules rules, string name, DataConstant<T> constant, T value) where T : class
    {
      rules.Add(new DataRule<T>(name, constant, value));
      return rules;
    }
  }
}

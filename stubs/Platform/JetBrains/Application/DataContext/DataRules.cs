// Stand-in for the vendor platform's DataRules: builds a list of data rules one rule at a time.
using System.Collections.Generic;

namespace JetBrains.Application.DataContext
{
  public static class DataRules
  {
    /// <summary>A new list with the one rule.</summary>
    public static IList<IDataRule> AddRule<T>(string name, DataConstant<T> constant, T value) where T : class =>
      AddRule(new List<IDataRule>(), name, constant, value);

    /// <summary>A new list with the one rule, whose value is computed from the data context when asked.</summary>
    public static IList<IDataRule> AddRule<T>(string name, DataConstant<T> constant, System.Func<IDataContext, T> value) where T : class =>
      AddRule(new List<IDataRule>(), name, constant, value);

    /// <summary>The list with one more rule, whose value is computed from the data context when asked.</summary>
    public static IList<IDataRule> AddRule<T>(this IList<IDataRule> rules, string name, DataConstant<T> constant, System.Func<IDataContext, T> value) where T : class
    {
      rules.Add(new DataRule<T>(name, constant, value));
      return rules;
    }

    /// <summary>The list with one more rule.</summary>
    public static IList<IDataRule> AddRule<T>(this IList<IDataRule> rules, string name, DataConstant<T> constant, T value) where T : class
    {
      rules.Add(new DataRule<T>(name, constant, value));
      return rules;
    }
  }
}

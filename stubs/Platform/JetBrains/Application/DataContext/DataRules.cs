// Stand-in for the vendor platform's DataRules: a list of data rules built one rule at a time.
using System.Collections.Generic;

namespace JetBrains.Application.DataContext
{
  public class DataRules : List<IDataRule>
  {
    /// <summary>A new list with the one rule.</summary>
    public static DataRules AddRule<T>(string name, DataConstant<T> constant, T value) where T : class =>
      DataRulesEx.AddRule(new DataRules(), name, constant, value);
  }
}

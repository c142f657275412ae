// Stand-in for the vendor platform's DataContexts: makes data contexts, from given data or empty.
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Application.DataContext
{
  [ShellComponent]
  public sealed class DataContexts
  {
    public static readonly DataContexts Instance = new DataContexts();

    public IDataContext Empty { get; } = new DictionaryDataContext(new Dictionary<string, object>());

    /// <summary>The data context of the focused control; the backend has none, so that of the application's state.</summary>
    public IDataContext CreateOnActiveControl(Lifetime lifetime) => CreateOnApplicationWideState(lifetime, new IDataRule[0]);

    public IDataContext CreateWithDataRules(Lifetime lifetime, IDictionary<string, object> data) => new DictionaryDataContext(data);

    /// <summary>A data context of the given rules alone.</summary>
    public IDataContext CreateWithDataRules(Lifetime lifetime, IList<IDataRule> rules) => CloneWithAdditionalDataRules(lifetime, Empty, rules);

    /// <summary>A data context of the given rules over the application's state.</summary>
    public IDataContext CreateOnApplicationWideState(Lifetime lifetime, IEnumerable<IDataRule> rules = null)
    {
      var data = new Dictionary<string, object>();
      foreach (var rule in rules ?? new List<IDataRule>()) data[rule.ConstantName] = rule;
      return new DictionaryDataContext(data);
    }

    /// <summary>The context with more rules, which it asks before its own data.</summary>
    public IDataContext CloneWithAdditionalDataRules(Lifetime lifetime, IDataContext context, IEnumerable<IDataRule> rules) =>
      new RulesDataContext(context, new List<IDataRule>(rules));

    private sealed class RulesDataContext : IDataContext
    {
      private readonly IDataContext myInner;
      private readonly List<IDataRule> myRules;
      public RulesDataContext(IDataContext inner, List<IDataRule> rules) { myInner = inner; myRules = rules; }
      public bool IsEmpty => myRules.Count == 0 && myInner.IsEmpty;
      public T GetData<T>(DataConstant<T> constant) where T : class
      {
        foreach (var rule in myRules)
          if (rule.ConstantName == constant.Name && rule.Evaluate(this) is T value) return value;
        return myInner.GetData(constant);
      }
    }

    private sealed class DictionaryDataContext : IDataContext
    {
      private readonly IDictionary<string, object> myData;
      public DictionaryDataContext(IDictionary<string, object> data) { myData = data; }
      public bool IsEmpty => myData.Count == 0;
      // A rule's value is worked out when the context is asked for it, in this context.
      public T GetData<T>(DataConstant<T> constant) where T : class =>
        myData.TryGetValue(constant.Name, out var value) ? (value is IDataRule rule ? rule.Evaluate(this) : value) as T : null;
    }
  }
}

// Stand-in for the vendor platform's Reasons: the reasons, each for its lifetime, for which
// something holds; AreEmpty tells when there are none.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Util.DataFlow
{
  public class Reasons<T>
  {
    private readonly List<T> myReasons = new List<T>();
    private readonly ILogger myLogger;
    private readonly string myName;
    private readonly bool myLog;

    public Reasons(Lifetime lifetime, string name, ILogger logger, bool log)
    {
      myName = name;
      myLogger = logger;
      myLog = log;
      AreEmpty = new Property<bool>(lifetime, name + ".AreEmpty") { Value = true };
    }

    public Reasons(string name, ILogger logger) : this(Lifetime.Eternal, name, logger, false) { }

    public IProperty<bool> AreEmpty { get; }

    public void AddReason(Lifetime lifetime, T reason)
    {
      lifetime.Bracket(() => Change(() => myReasons.Add(reason), "added", reason), () => Change(() => myReasons.Remove(reason), "removed", reason));
    }

    private void Change(System.Action change, string what, T reason)
    {
      bool empty;
      lock (myReasons)
      {
        change();
        empty = myReasons.Count == 0;
      }
      if (myLog) myLogger.Verbose($"{myName}: {what} reason '{reason}'");
      AreEmpty.Value = empty;
    }
  }
}

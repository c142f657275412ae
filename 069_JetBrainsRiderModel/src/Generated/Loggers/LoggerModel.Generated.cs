using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;

namespace JetBrains.Rider.Model.Loggers
{
  /// <summary>The IDE's logging: the trace categories the user turned on.</summary>
  [RdExt]
  public class LoggerModel : RdExtReflectionBindableBase
  {
    public RdProperty<List<string>> TraceCategories { get; }

    public LoggerModel(Lifetime lifetime, IProtocol protocol) => new ReflectionSerializersFacade().InitBind(this, lifetime, protocol);
  }
}

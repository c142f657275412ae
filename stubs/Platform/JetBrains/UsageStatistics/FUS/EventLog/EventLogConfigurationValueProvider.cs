// Stand-in for the vendor platform's EventLogConfigurationValueProvider: the values of the event log's
// configuration (its salt, build, session and bucket) that a product provides; by default none.
using JetBrains.Application.JetBrainsShared;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  public abstract class EventLogConfigurationValueProvider
  {
    protected EventLogConfigurationValueProvider(DataAccess dataAccess) { DataAccess = dataAccess; }

    protected DataAccess DataAccess { get; }

    public virtual byte[] ProvideSalt(string recorderId) => null;
    public virtual string ProvideBuildNumber() => null;
    public virtual string ProvideSessionId(string recorderId) => null;
    public virtual int? ProvideBucket() => null;
  }
}

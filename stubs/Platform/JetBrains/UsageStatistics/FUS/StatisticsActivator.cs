// Stand-in for the vendor platform's StatisticsActivator: whether the feature-usage statistics are
// collected, for which product, and the metadata of their events that the product ships.
using System.IO;
using JetBrains.Lifetimes;

namespace JetBrains.UsageStatistics.FUS
{
  public abstract class StatisticsActivator
  {
    public abstract bool IsActive { get; }
    public abstract string ProductCode { get; }
    public abstract Stream GetBuiltInMetadataStream(Lifetime lifetime, string recorderId);
  }
}

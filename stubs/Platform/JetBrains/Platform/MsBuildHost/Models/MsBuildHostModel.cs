// Stand-in for the vendor platform's protocol model between the backend and its MSBuild worker:
// the calls that the backend makes.
using JetBrains.Core;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;

namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class MsBuildHostModel
  {
    public IRdCall<Unit, MemoryConsumptionInfo> CollectMemoryConsumptionInfo { get; } =
      new RdCall<Unit, MemoryConsumptionInfo>(Serializers.ReadVoid, Serializers.WriteVoid, MemoryConsumptionInfo.Read, MemoryConsumptionInfo.Write);

    /// <summary>How much the worker logs.</summary>
    public JetBrains.Collections.Viewable.IViewableProperty<RdLoggingLevel> LoggingLevel { get; } = new JetBrains.Collections.Viewable.ViewableProperty<RdLoggingLevel>(RdLoggingLevel.Info);
  }
}

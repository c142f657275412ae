// Stand-in for the vendor platform's SynchronizationPoint: the reasons, each for its lifetime, that a
// point of synchronization waits for.
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;
using JetBrains.Util.DataFlow;

namespace JetBrains.Application.SynchronizationPoint
{
  public class SynchronizationPoint
  {
    private readonly Reasons<string> myReasons;

    public SynchronizationPoint(string name)
    {
      Name = name;
      myReasons = new Reasons<string>(name, Logger.GetLogger<SynchronizationPoint>());
    }

    public string Name { get; }

    /// <summary>True while the point holds no reason.</summary>
    public JetBrains.DataFlow.IProperty<bool> IsEmpty => myReasons.AreEmpty;

    public void AddReason(Lifetime lifetime, string reason) => myReasons.AddReason(lifetime, reason);
  }
}

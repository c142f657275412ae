// Stand-in for the vendor platform's TxOutputItemBase: an item of a build's output as the build's log transport sends it.
namespace JetBrains.Platform.BuildEvents
{
  public abstract class TxOutputItemBase
  {
    protected TxOutputItemBase(TxOutputKind outKind, int? projectId)
    {
      OutKind = outKind;
      ProjectId = projectId;
    }

    public TxOutputKind OutKind { get; }
    public int? ProjectId { get; }
  }
}

// Stand-in for the vendor platform's TxOutputBuildEventReference: a build event of a build's output as the build's log transport sends it.
namespace JetBrains.Platform.BuildEvents
{
  public sealed class TxOutputBuildEventReference : TxOutputItemBase
  {
    public TxOutputBuildEventReference(long offset, TxBuildEventKind eventKind, int linesCount, TxOutputKind outKind, int? projectId) : base(outKind, projectId)
    {
      Offset = offset;
      EventKind = eventKind;
      LinesCount = linesCount;
    }

    public long Offset { get; }
    public TxBuildEventKind EventKind { get; }
    public int LinesCount { get; }
  }
}

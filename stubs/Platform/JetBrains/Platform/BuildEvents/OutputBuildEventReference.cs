// Stand-in for the vendor platform's OutputBuildEventReference: an item of a build's output that is a
// build event in the events storage (its offset and the number of its lines).
namespace JetBrains.Platform.BuildEvents
{
  public sealed class OutputBuildEventReference : OutputItemBase
  {
    public OutputBuildEventReference(long offset, BuildEventKind eventKind, int linesCount, OutputKind outKind, int? projectId) : base(outKind, projectId)
    {
      Offset = offset;
      EventKind = eventKind;
      LinesCount = linesCount;
    }

    public long Offset { get; }
    public BuildEventKind EventKind { get; }
    public int LinesCount { get; }
  }
}

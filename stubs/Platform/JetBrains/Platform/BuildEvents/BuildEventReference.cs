// Stand-in for the vendor platform's BuildEventReference: where a build event is in the events storage
// of its build (-1: nowhere).
namespace JetBrains.Platform.BuildEvents
{
  public class BuildEventReference
  {
    public BuildEventReference(long offset, BuildEventKind eventKind)
    {
      Offset = offset;
      EventKind = eventKind;
    }

    public long Offset { get; }
    public BuildEventKind EventKind { get; }
  }
}

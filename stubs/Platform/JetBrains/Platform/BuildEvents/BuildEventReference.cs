// Stand-in for the vendor platform's BuildEventReference: an event of a build, either where it is in
// the events storage of its build (-1: nowhere) with its kind, or an error or a warning that the
// build reported, by its message and the project it came from.
using JetBrains.ProjectModel;

namespace JetBrains.Platform.BuildEvents
{
  public class BuildEventReference
  {
    public BuildEventReference(long offset, BuildEventKind eventKind)
    {
      Offset = offset;
      EventKind = eventKind;
    }

    public BuildEventReference(string message, IProject project)
    {
      Offset = -1;
      EventKind = BuildEventKind.Error;
      Message = message;
      Project = project;
    }

    public long Offset { get; }
    public BuildEventKind EventKind { get; }
    public BuildEventKind Kind => EventKind;
    /// <summary>The message of an event that is in no events storage.</summary>
    public string CustomMessage => Message;
    public string Message { get; }
    public IProject Project { get; }
    public override string ToString() => Message ?? $"{EventKind} at {Offset}";
  }
}

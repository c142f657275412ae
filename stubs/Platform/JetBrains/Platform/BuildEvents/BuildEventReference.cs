// Stand-in for the vendor platform's BuildEventReference: an event of a build (an error or a
// warning that the build reported), by its message and the project it came from.
using JetBrains.ProjectModel;

namespace JetBrains.Platform.BuildEvents
{
  public sealed class BuildEventReference
  {
    public BuildEventReference(string message, IProject project)
    {
      Message = message;
      Project = project;
    }

    public string Message { get; }
    public IProject Project { get; }
    public override string ToString() => Message;
  }
}

// Stand-in for the vendor platform's AddProjectReference: a project chosen in the add-reference dialog.
using JetBrains.ProjectModel;

namespace JetBrains.IDE.AddReference.Items
{
  public class AddProjectReference
  {
    public AddProjectReference(IProject project) { Project = project; }

    public IProject Project { get; }
  }
}

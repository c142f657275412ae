// Stand-in for the vendor platform's AddReferenceToProjects: the add-reference dialog's source of the solution's projects.
namespace JetBrains.IDE.AddReference.Sources
{
  public class AddReferenceToProjects : IAddReferenceSource
  {
  }
}

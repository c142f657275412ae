// Stand-in for the vendor platform's mark of a child project of a project mark: one of the projects
// that the MSBuild host loads for a project file (one for each of its target frameworks here), the
// primary one first.
namespace JetBrains.ProjectModel.ProjectsHost
{
  public class ChildProjectMark
  {
    public ChildProjectMark(bool primary, string name)
    {
      Primary = primary;
      Name = name;
    }

    public bool Primary { get; }
    public string Name { get; }

    public override bool Equals(object obj) => obj is ChildProjectMark other && other.GetType() == GetType() && other.Primary == Primary && other.Name == Name;
    public override int GetHashCode() => (Primary, Name).GetHashCode();
  }
}

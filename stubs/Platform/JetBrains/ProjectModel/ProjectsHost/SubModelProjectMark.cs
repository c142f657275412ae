// Stand-in for the vendor platform's SubModelProjectMark: a child project of a project mark that
// belongs to the project's model under a classifier (the project view shows no project of its own
// for it).
namespace JetBrains.ProjectModel.ProjectsHost
{
  public class SubModelProjectMark : ChildProjectMark
  {
    public SubModelProjectMark(ISolution solution, string classifier, bool primary, string name) : base(primary, name)
    {
      Classifier = classifier;
    }

    public string Classifier { get; }
  }
}

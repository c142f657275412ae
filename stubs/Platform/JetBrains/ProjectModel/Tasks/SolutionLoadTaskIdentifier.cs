// Stand-in for the vendor platform's SolutionLoadTaskIdentifier: the name a solution load task is known by.
namespace JetBrains.ProjectModel.Tasks
{
  public sealed class SolutionLoadTaskIdentifier
  {
    public SolutionLoadTaskIdentifier(string name) { Name = name; }

    public string Name { get; }

    public override string ToString() => Name;
  }
}

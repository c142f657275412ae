// Stand-in for the vendor platform's RoslynAnalyzerReference: an analyzer assembly of a project, an
// element of the project model in the project's analyzers folder of the IDE's project view.
using JetBrains.ProjectModel;

namespace JetBrains.Roslyn.Host.Core.Analyzers
{
  public sealed class RoslynAnalyzerReference : IProjectModelElement
  {
    public RoslynAnalyzerReference(IProject project, string name)
    {
      Project = project;
      Name = name;
    }

    public IProject Project { get; }
    public ISolution GetSolution() => Project.GetSolution();
    public bool IsValid() => Project.IsValid();
    public JetBrains.Application.Threading.IShellLocks Locks => Project.Locks;

    /// <summary>The assembly's name, without its extension.</summary>
    public string Name { get; }
    public override string ToString() => Name;
  }
}

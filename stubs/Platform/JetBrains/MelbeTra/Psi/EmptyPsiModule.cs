// Stand-in for the vendor platform's EmptyPsiModule: a module of the solution that holds no files and references nothing.
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public class EmptyPsiModule : IPsiModule
  {
    private readonly ISolution mySolution;
    public EmptyPsiModule(ISolution solution) { mySolution = solution; }
    public string Name => "Empty";
    public ISolution GetSolution() => mySolution;
  }
}

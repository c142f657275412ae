// Stand-in for the vendor platform's TypeElementsCollector: the types that the code model holds for the files of the
// project items that it visits.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams
{
  public class TypeElementsCollector : ProjectVisitor
  {
    private readonly List<ITypeElement> myTypeElements = new List<ITypeElement>();

    public IEnumerable<ITypeElement> TypeElements => myTypeElements;

    public override void VisitProjectFile(IProjectFile projectFile)
    {
      base.VisitProjectFile(projectFile);
      var solution = projectFile.GetSolution();
      var sourceFiles = solution.PsiModules().GetPsiSourceFilesFor(projectFile).ToHashSet();
      if (sourceFiles.Count == 0) return;
      var types = solution.GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.NONE, true).GetAllTypeElementsGroupedByName();
      myTypeElements.AddRange(types.Where(type => type.GetSourceFiles().Any(sourceFiles.Contains) && !myTypeElements.Contains(type)));
    }
  }
}

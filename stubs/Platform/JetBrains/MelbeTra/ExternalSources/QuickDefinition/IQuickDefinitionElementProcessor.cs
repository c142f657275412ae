// Stand-in for the vendor platform's IQuickDefinitionElementProcessor: makes the product's result of a
// quick definition (a peek at a definition) from each kind of place a definition is found at.
using JetBrains.MelbeTra.ExternalSources.MelbeTraIntegration;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.QuickDefinition
{
  public interface IQuickDefinitionElementProcessor<out T> where T : class
  {
    T Process(RangeOccurrence rangeOccurrence);
    T Process(ProjectItemOccurrence projectItemOccurrence);
    T Process(ICompiledElement compiledElement, IFile psiFile, IPsiSourceFile sourceFile, FileSystemPathNavigationPoint navigationPoint, NavigationArea singleNavigationArea);
    T Process(IDeclaredElement declaredElement, IPsiSourceFile psiSourceFile, IDeclaration declaration, IProjectFile projectFile);
  }
}

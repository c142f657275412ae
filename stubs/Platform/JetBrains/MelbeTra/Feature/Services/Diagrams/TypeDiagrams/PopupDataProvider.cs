// Stand-in for the vendor platform's PopupDataProvider: the details of a type of a type-dependency diagram: its base
// types and inheritors by the code model's finder, and what it takes in its constructors and references by the
// dependencies found for the diagram.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams
{
  [SolutionComponent]
  public class PopupDataProvider
  {
    private readonly ISolution mySolution;

    public PopupDataProvider(ISolution solution) => mySolution = solution;

    public static RichText GetDeclaredElementRichText(IDeclaredElement element) => new RichText(element?.ShortName ?? "");

    /// <summary>The base types of the element, and theirs, that the filter keeps (given each with its depth).</summary>
    public IEnumerable<IDeclaredElement> GetBaseTypes(IDeclaredElement element, int level, Func<IDeclaredElement, int, bool> filter)
    {
      if (element is not ITypeElement typeElement) yield break;
      foreach (var baseType in FindBaseTypes(typeElement))
      {
        if (!filter(baseType, level)) continue;
        yield return baseType;
        foreach (var next in GetBaseTypes(baseType, level + 1, filter)) yield return next;
      }
    }

    public IEnumerable<ITypeElement> GetImmediateInheritors(ITypeElement typeElement)
    {
      var inheritors = new List<IDeclaredElement>();
      mySolution.GetPsiServices().Finder.FindInheritors(typeElement, Psi.Search.FindResultConsumerEx.ConsumeDeclaredElements(inheritors), NullProgressIndicator.Create());
      return inheritors.OfType<ITypeElement>().Where(inheritor => !FindBaseTypes(inheritor).Any(other => !Equals(other, typeElement) && other.IsDescendantOf(typeElement)));
    }

    public IEnumerable<ITypeElement> GetConstructorInjections(ITypeElement typeElement, TypeElementsDependenciesStore store) =>
      store.GetDependencies(typeElement).Where(dependency => dependency.Type == TypeElementDependencyType.Injection)
        .Select(dependency => dependency.TargetTypeElement).Distinct();

    public IEnumerable<UsagesDependency> GetReferences(ITypeElement typeElement, TypeElementsDependenciesStore store) =>
      store.GetDependencies(typeElement).OfType<UsagesDependency>();

    /// <summary>The types whose code uses the element, by the code model's finder.</summary>
    public IEnumerable<ITypeElement> GetUsages(IDeclaredElement element) =>
      mySolution.GetPsiServices().Finder.FindAllReferences(element)
        .Select(reference => reference.GetTreeNode()?.GetContainingNode<ITypeDeclaration>()?.DeclaredElement)
        .Where(type => type != null && !Equals(type, element)).Distinct();

    private IEnumerable<ITypeElement> FindBaseTypes(ITypeElement typeElement) =>
      typeElement.GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true).GetAllTypeElementsGroupedByName()
        .Where(other => !Equals(other, typeElement) && typeElement.IsDescendantOf(other));
  }
}

// Stand-in for the vendor platform's TypeElementsDependenciesStore: the dependencies found for types, by their source type.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies
{
  public class TypeElementsDependenciesStore
  {
    private readonly Dictionary<ITypeElement, List<TypeElementsDependency>> myDependencies = new Dictionary<ITypeElement, List<TypeElementsDependency>>();

    /// <summary>Whether the dependencies of the type were searched already.</summary>
    public bool IsSearched(ITypeElement typeElement) => myDependencies.ContainsKey(typeElement);

    public void AddSearched(ITypeElement typeElement, IEnumerable<TypeElementsDependency> dependencies) =>
      myDependencies[typeElement] = dependencies.ToList();

    public IEnumerable<TypeElementsDependency> GetDependencies(ITypeElement source) =>
      source != null && myDependencies.TryGetValue(source, out var dependencies) ? dependencies : Enumerable.Empty<TypeElementsDependency>();

    /// <summary>The types that the type depends on.</summary>
    public ICollection<ITypeElement> GetTargets(ITypeElement source) =>
      GetDependencies(source).Select(dependency => dependency.TargetTypeElement).Distinct().ToList();
  }
}

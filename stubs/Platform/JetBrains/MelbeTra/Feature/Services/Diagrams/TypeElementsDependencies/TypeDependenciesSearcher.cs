// Stand-in for the vendor platform's TypeDependenciesSearcher: finds what types depend on in the code model: the
// types of their fields and properties, of their methods' results and of their constructors' parameters, the types they
// derive from among those searched (the code model resolves no references, so no uses of types are found in code).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies
{
  [SolutionComponent]
  public class TypeDependenciesSearcher
  {
    public void Execute(TypeElementsDependenciesStore store, ICollection<ITypeElement> typeElements, IProgressIndicator progress)
    {
      foreach (var typeElement in typeElements)
      {
        if (typeElement == null || store.IsSearched(typeElement)) continue;
        store.AddSearched(typeElement, Search(typeElement, typeElements));
      }
    }

    private static IEnumerable<TypeElementsDependency> Search(ITypeElement source, ICollection<ITypeElement> searched)
    {
      var dependencies = new List<TypeElementsDependency>();
      foreach (var member in source.GetMembers())
      {
        if (member is IConstructor && member is IParametersOwner constructor)
        {
          foreach (var parameter in constructor.Parameters)
            if (Target(parameter.Type, source) is { } target)
              dependencies.Add(new ConstructorInjectionDependency(source, target, member));
        }
        else if (member is IParametersOwner method && member is ITypeMember typeMember)
        {
          if (Target(method.ReturnType, source) is { } target)
          {
            if (dependencies.OfType<ReturnTypeDependency>().FirstOrDefault(dependency => Equals(dependency.TargetTypeElement, target)) is { } existing)
              existing.TypeMembers.Add(typeMember);
            else dependencies.Add(new ReturnTypeDependency(source, target, typeMember));
          }
        }
        else if (member is ITypeOwner owner && Target(owner.Type, source) is { } target)
          dependencies.Add(new AggregationDependency(source, target, member));
      }

      foreach (var other in searched)
        if (other != null && !Equals(other, source) && source.IsDescendantOf(other))
          dependencies.Add(new InheritanceTypeDependency(source, other, true));

      return dependencies;
    }

    private static ITypeElement Target(IType type, ITypeElement source) =>
      type?.GetTypeElement() is { } target && !Equals(target, source) ? target : null;
  }
}

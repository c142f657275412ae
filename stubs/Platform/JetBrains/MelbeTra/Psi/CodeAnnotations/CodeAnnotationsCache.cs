// Stand-in for the vendor platform's CodeAnnotationsCache: the solution's providers of code
// annotations, each created once by its type.
using System;
using System.Collections.Concurrent;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.CodeAnnotations
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class CodeAnnotationsCache
  {
    private readonly ConcurrentDictionary<Type, object> myProviders = new();

    public T GetProvider<T>() where T : class, new() => (T)myProviders.GetOrAdd(typeof(T), _ => new T());
  }
}

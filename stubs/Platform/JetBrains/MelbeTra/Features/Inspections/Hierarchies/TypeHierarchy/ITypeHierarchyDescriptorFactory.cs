// Stand-in for the vendor platform's ITypeHierarchyDescriptorFactory: a language's maker of type hierarchies
// (a feature part; the code model's stand-in has none).
using JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies;

namespace JetBrains.MelbeTra.Features.Inspections.Hierarchies.TypeHierarchy
{
  public interface ITypeHierarchyDescriptorFactory : IHierarchyDescriptorFactory
  {
  }
}

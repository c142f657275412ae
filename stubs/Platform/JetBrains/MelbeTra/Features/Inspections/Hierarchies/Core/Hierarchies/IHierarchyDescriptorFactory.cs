// Stand-in for the vendor platform's IHierarchyDescriptorFactory: makes the hierarchy of what a data context is about.
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies
{
  public interface IHierarchyDescriptorFactory
  {
    bool IsApplicable(IDataContext context);
    HierarchyDescriptorBase CreateDescriptor(IDataContext context);
  }
}

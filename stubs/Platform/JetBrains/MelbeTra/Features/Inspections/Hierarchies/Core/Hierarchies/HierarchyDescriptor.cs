// Stand-in for the vendor platform's HierarchyDescriptor: a hierarchy of a target (a type, a member).
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies
{
  public abstract class HierarchyDescriptor<T> : HierarchyDescriptorBase
  {
    protected HierarchyDescriptor(Lifetime lifetime, IList<string> groupings, T target) : base(lifetime, groupings)
    {
      Target = new Property<T>("Target", target);
    }

    public IProperty<T> Target { get; }
  }
}

// Stand-in for the vendor platform's HierarchyDescriptorBase: a hierarchy that a tree browser shows, in
// one of its arrangements, grouped one of its ways.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.IDE.TreeBrowser;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies
{
  public abstract class HierarchyDescriptorBase : TreeModelBrowserDescriptor
  {
    protected HierarchyDescriptorBase(Lifetime lifetime, IList<string> groupings) : base(lifetime)
    {
      Groupings = groupings;
      ViewStyle = new Property<TypeHierarchyViewStyle>("ViewStyle", SupportedViewStyles().FirstOrDefault());
    }

    public IList<string> Groupings { get; }
    public string Grouping { get; private set; }
    public IProperty<TypeHierarchyViewStyle> ViewStyle { get; }

    /// <summary>Whether the hierarchy leaves out the elements from outside the solution.</summary>
    public bool ExcludeExternalElements { get; set; }

    public void SetGrouping(string grouping) => Grouping = grouping;

    public abstract IEnumerable<TypeHierarchyViewStyle> SupportedViewStyles();
  }
}

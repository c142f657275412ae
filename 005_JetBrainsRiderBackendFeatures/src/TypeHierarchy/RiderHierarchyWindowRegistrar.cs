/*
 * Replaces how the solution shows hierarchy windows. Hierarchy descriptors become sessions on the
 * type hierarchy host, and any other browser descriptor falls back to the base window behaviour.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.TextControl;
using JetBrains.MelbeTra.Features.Inspections;
using JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies;
using JetBrains.IDE.TreeBrowser;

namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
  [SolutionComponent]
  public class RiderHierarchyWindowRegistrar : HierarchyWindowRegistrar
  {
    private readonly RiderTypeHierarchyHost myTypeHierarchyHost;

    public RiderHierarchyWindowRegistrar(RiderTypeHierarchyHost typeHierarchyHost)
    {
      myTypeHierarchyHost = typeHierarchyHost;
    }

    public override void Show(TreeModelBrowserDescriptor browserDescriptor)
    {
      // The as cast gives null for other descriptor types, which routes them to base.Show instead
      // of the host.
      var hierarchyDescriptorBase = browserDescriptor as HierarchyDescriptorBase;
      if (hierarchyDescriptorBase != null)
        myTypeHierarchyHost.AddHierarchySession(hierarchyDescriptorBase);
      else
        base.Show(browserDescriptor);
    }
  }
}

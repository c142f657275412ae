// Stand-in for the vendor platform's IProjectContextProvider: keeps the target framework chosen as
// a project's current context, and tells when a choice changes.
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel.Search;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public interface IProjectContextProvider
  {
    ISignal<IProjectSearchDescriptor> ContextChanged { get; }
    TargetFrameworkId TryGetCurrentTargetFrameworkId(IProjectSearchDescriptor projectSearchDescriptor, out bool isAutomatic);
    bool TrySetCurrentTargetFrameworkId(IProjectSearchDescriptor projectSearchDescriptor, TargetFrameworkId targetFrameworkId);
  }
}

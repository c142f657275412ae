// Stand-in for the vendor platform's OrderingContextFactory: the context a new file is created in,
// which places it in the project view after the item it is ordered relative to. The project view's
// ordering is the IDE's; the stand-in context only carries the project and that item.
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.Ordering
{
  [SolutionComponent]
  public class OrderingContextFactory
  {
    public IFileCreationContext Create(IProject project, int? relativeTo) => new OrderingContext(project, relativeTo);

    private sealed class OrderingContext : IFileCreationContext
    {
      public OrderingContext(IProject project, int? relativeTo)
      {
        Project = project;
        RelativeTo = relativeTo;
      }

      public IProject Project { get; }
      public int? RelativeTo { get; }
    }
  }
}

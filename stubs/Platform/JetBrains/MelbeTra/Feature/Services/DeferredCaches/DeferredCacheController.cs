// Stand-in for the vendor platform's DeferredCacheController: builds the caches that are filled after
// the files change (a host: the code model's stand-in has none, so they are always built).
using JetBrains.DataFlow;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.DeferredCaches
{
  [SolutionComponent]
  public class DeferredCacheController
  {
    public IProperty<bool> CompletedOnce { get; } = new Property<bool>("DeferredCacheController.CompletedOnce") { Value = true };
    public IProperty<bool> IsProcessing { get; } = new Property<bool>("DeferredCacheController.IsProcessing");

    public bool HasDirtyFiles() => false;
  }
}

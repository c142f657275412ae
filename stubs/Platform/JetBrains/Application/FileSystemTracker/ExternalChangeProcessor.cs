// Stand-in for the vendor platform's ExternalChangeProcessor: applies the changes that the file system
// tracker reports from outside the product to the documents, and tells whether some wait in its queue.
// The stand-in's tracker dispatches each change at once, so none waits.
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;

namespace JetBrains.Application.FileSystemTracker
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class ExternalChangeProcessor
  {
    public IViewableProperty<bool> HasDeltasQueued { get; } = new ViewableProperty<bool>(false);
  }
}

/*
 * Builds interaction contexts backed by the Ijent protocol model. Create asks the model for the
 * context's info by id and converts its platform. It then hands the new IjentInteractionContext
 * the shared stream factory, watcher, process and output registries, together with the model.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Interaction;
using JetBrains.Application.Parts;
using JetBrains.Ijent.Execution;
using JetBrains.Ijent.Execution.Output;
using JetBrains.Ijent.FileSystem.Streams;
using JetBrains.Ijent.FileSystem.Watchers;
using JetBrains.Ijent.Utils;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.Creation;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
internal class InteractionContextThroughIjentCreator : IInteractionContextCreator
{
  private InteractionContextModel myModel;
  private IjentFileStreamFactory myIjent;
  private IJentFileWatchers myWatchers;
  private IJentProcesses myProcesses;
  private IjentOutputs myOutputs;

  public InteractionContextThroughIjentCreator(
    [NotNull] InteractionContextModel interactionContextModel,
    [NotNull] IjentFileStreamFactory fileStreamFactory,
    [NotNull] IJentFileWatchers watchers,
    [NotNull] IJentProcesses processes,
    [NotNull] IjentOutputs outputs)
  {
    myModel = interactionContextModel;
    myIjent = fileStreamFactory;
    myWatchers = watchers;
    myProcesses = processes;
    myOutputs = outputs;
  }

  public IInteractionContext Create(string id)
  {
    // Blocks until the model replies, and the reply supplies the platform the new context reports.
    var info = myModel.GetContextInfo.SyncInterruptible(id);

    // Every context made by this creator shares the same file stream factory, watchers, processes
    // and outputs instances.
    return new IjentInteractionContext(id, info.Platform.FromRd(), id, myIjent, myWatchers,
      myProcesses, myOutputs, myModel);
  }
}

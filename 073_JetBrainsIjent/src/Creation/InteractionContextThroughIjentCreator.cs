/*
 * Creates interaction contexts in which file streams, watchers, processes and outputs all go
 * through the same shell-wide components injected here. Create asks the model for the context's
 * details by id and converts the reported platform. It then hands each shared component to the new
 * IjentInteractionContext, so every context created here uses the same registries.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Interaction;
using JetBrains.Ijent.Execution;
using JetBrains.Ijent.Execution.Output;
using JetBrains.Ijent.FileSystem.Streams;
using JetBrains.Ijent.FileSystem.Watchers;
using JetBrains.Ijent.Utils;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.Creation;

[ShellComponent]
internal class InteractionContextThroughIjentCreator : IInteractionContextCreator
{
  private InteractionContextModel myInteractionContextModel;
  private IjentFileStreamFactory myFileStreamFactory;
  private IJentFileWatchers myWatchers;
  private IJentProcesses myProcesses;
  private IjentOutputs myOutputs;

  public InteractionContextThroughIjentCreator([NotNull] InteractionContextModel interactionContextModel,
    [NotNull] IjentFileStreamFactory fileStreamFactory, [NotNull] IJentFileWatchers watchers,
    [NotNull] IJentProcesses processes, [NotNull] IjentOutputs outputs)
  {
    myInteractionContextModel = interactionContextModel;
    myFileStreamFactory = fileStreamFactory;
    myWatchers = watchers;
    myProcesses = processes;
    myOutputs = outputs;
  }

  public IInteractionContext Create(string id)
  {
    // Waits synchronously for the reply, and only its Platform is used. The same id fills both id
    // parameters of the new context.
    var contextInfo = myInteractionContextModel.GetContextInfo.SyncInterruptible(id);
    return new IjentInteractionContext(id, contextInfo.Platform.FromRd(), id, myFileStreamFactory, myWatchers,
      myProcesses, myOutputs, myInteractionContextModel);
  }
}

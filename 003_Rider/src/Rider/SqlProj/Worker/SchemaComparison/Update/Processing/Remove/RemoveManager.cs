/*
 * Runs removal for each element the context lists for deletion, choosing a processor for each
 * element through the processing state.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove
{
  [UsedImplicitly]
  internal class RemoveManager : IChangesProcessor
  {
    private readonly ILog myLogger;

    public RemoveManager(ILog logger)
    {
      myLogger = logger;
    }

    public void Process(ProjectUpdateContext context, ProcessingState processingState)
    {
      foreach (var elementToRemove in context.GetElementsToRemove())
      {
        // Cancellation is checked before each element and sits outside the try. A cancel therefore
        // stops the loop and propagates out rather than being logged.
        context.CancellationToken.ThrowIfCancellationRequested();

        // A failure on one element is logged with that element and does not stop removal of the
        // remaining ones.
        try
        {
          processingState.GetRemoveProcessor(elementToRemove).Process(context, processingState, elementToRemove);
        }
        catch (Exception ex)
        {
          myLogger.LogProcessingStatus(elementToRemove, ex);
        }
      }
    }
  }
}

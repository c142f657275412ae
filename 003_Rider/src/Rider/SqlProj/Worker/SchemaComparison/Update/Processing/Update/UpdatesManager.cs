/*
 * Walks every changed element in the update context and passes it, together with its change
 * definition, to the update processor that the processing state chooses for it.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update
{
  [UsedImplicitly]
  internal class UpdatesManager : IChangesProcessor
  {
    private readonly ILog myLogger;

    public UpdatesManager(ILog logger)
    {
      myLogger = logger;
    }

    public void Process(ProjectUpdateContext context, ProcessingState processingState)
    {
      foreach (var (iModelElement, modelComparisonChangeDefinition) in context.GetChangedElements())
      {
        // Cancellation is checked before each element, outside the try block. The cancellation
        // exception therefore stops the whole loop instead of being logged and skipped.
        context.CancellationToken.ThrowIfCancellationRequested();
        try
        {
          processingState.GetUpdateProcessor(iModelElement)
            .Process(context, processingState, iModelElement, modelComparisonChangeDefinition);
        }
        catch (System.Exception exception)
        {
          // A failure on one element is only logged, and the loop continues with the next element.
          myLogger.LogProcessingStatus(iModelElement, exception);
        }
      }
    }
  }
}

/*
 * Finds the elements the context reports as added and keeps only those whose runtime type
 * ImportConstants.IsScriptable accepts. Each one, in the order TopologicalSort yields, goes to the
 * add processor that processingState picks for it. A failure on one element is logged and the loop
 * moves on, so later elements are still processed. Cancellation is checked before the work starts
 * and again before each element.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add
{
    [UsedImplicitly]
    internal class AddManager : IChangesProcessor
    {
        private readonly ILog myLogger;

        public AddManager(ILog logger)
        {
            myLogger = logger;
        }

        public void Process(ProjectUpdateContext context, ProcessingState processingState)
        {
            context.CancellationToken.ThrowIfCancellationRequested();

            var elementsToAdd = context
                .GetElementsToAdd()
                .Where(x => ImportConstants.IsScriptable(x.GetType()))
                .ToHashSet();

            var topologicalSort = elementsToAdd.TopologicalSort();
            foreach (var targetElement in topologicalSort)
            {
                context.CancellationToken.ThrowIfCancellationRequested();

                var addProcessor = processingState.GetAddProcessor(targetElement);
                try
                {
                    addProcessor.ProcessSelf(context, processingState, targetElement);
                }
                catch (Exception e)
                {
                    myLogger.LogProcessingStatus(targetElement, e);
                }
            }
        }
    }
}

/*
 * Shared removal flow for script-sourced elements. Process filters out elements already handled
 * and those without a primary script source. It then lets the subclass's DoProcess remove the
 * element's own text. Only when that reports success does it also remove every secondary source of
 * the element. Subclasses decide how much of the primary source to cut, and they can refuse an
 * element by returning false.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    [SuppressMessage("MelbeTra", "MemberCanBePrivate.Global")]
    internal abstract class RemoveProcessorBase : IRemoveProcessor
    {
        public bool Process(ProjectUpdateContext context, ProcessingState processingState,
            IModelElement targetElement)
        {
            // An element that is already handled returns false, and no rejection is logged for it.
            if (processingState.IsProcessed(targetElement)) return false;
            // Elements that are not script-sourced, or that have no primary source, have no text
            // to remove and are logged as not scriptable.
            if (targetElement is not IScriptSourcedModelElement
                {
                    PrimarySource: not null
                } primarySourceWithScriptTargetElement)
            {
                context.LogElementRejected(targetElement, ElementRejectedReason.NotScriptable);
                return false;
            }

            var processed = DoProcess(context, processingState, primarySourceWithScriptTargetElement);
            if (processed)
            {
                RemoveAllSupportingStatements(context, processingState, primarySourceWithScriptTargetElement);
            }

            return processed;
        }

        private static void RemoveAllSupportingStatements(
            ProjectUpdateContext context, ProcessingState processingState,
            IScriptSourcedModelElement scriptableElement)
        {
            // Each secondary source becomes its own RemoveTextInFile change over its full span,
            // logged against the element.
            foreach (var sourceInformation in scriptableElement.SecondarySources)
            {
                var updateOperation = processingState.RemoveTextInFile(
                    sourceInformation.SourceName,
                    sourceInformation.Offset,
                    sourceInformation.Length);
                context.LogProjectChange(scriptableElement, updateOperation);
            }
        }

        protected abstract bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement);
    }
}

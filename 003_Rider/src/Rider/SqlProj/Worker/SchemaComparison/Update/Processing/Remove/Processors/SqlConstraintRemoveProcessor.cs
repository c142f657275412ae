/*
 * Removes constraint elements from their script files, except FileTable system constraints, which
 * are rejected. The deleted span starts at the primary source, comments included. For an inlined
 * constraint definition, the span is cut short at the offset that
 * CalculateDefinitionLastTokenOffset reports. Success lets the base go on to remove secondary
 * sources, while a rejection leaves them in place.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    [UsedImplicitly]
    internal class SqlConstraintRemoveProcessor : RemoveProcessorBase, IRegisteredRemoveProcessor
    {
        protected override bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement)
        {
            // Rejected as NotSuitable with no change logged; returning false also stops the base
            // from removing secondary sources.
            if (targetElement.IsFileTableSystemConstraint())
            {
                context.LogElementRejected(targetElement, ElementRejectedReason.NotSuitable);
                return false;
            }

            var primarySourceWithComments = targetElement.PrimarySourceWithComments();
            var updateOperation = processingState.RemoveTextInFile(
                primarySourceWithComments.SourceName,
                primarySourceWithComments.Offset,
                GetLength(targetElement, primarySourceWithComments));
            context.LogProjectChange(targetElement, updateOperation);

            return true;
        }

        private static int GetLength(
            IScriptSourcedModelElement element,
            ISourceInformation primarySourceWithComments)
        {
            var scriptDom = primarySourceWithComments.ScriptDom;
            // The span is shortened only when the DOM is a constraint definition and the element
            // is inlined; a constraint that meets just one of the two conditions keeps its full
            // length.
            if (!SqlUpdateUtils.IsConstraintDefinition(scriptDom) || !element.IsInlinedConstraint())
                return primarySourceWithComments.Length;

            var definitionLastTokenOffset = SqlUpdateUtils.CalculateDefinitionLastTokenOffset(scriptDom);
            // Example: a constraint starting at offset 40 whose definition ends at offset 58 is
            // removed with length 18; an end offset of -1 falls back to the full length.
            if (definitionLastTokenOffset != -1)
                return definitionLastTokenOffset - primarySourceWithComments.Offset;

            return primarySourceWithComments.Length;
        }

        public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
        {
            KnownTypes.Schema.SqlCheckConstraint,
            KnownTypes.Schema.SqlEdgeConstraint,
            KnownTypes.Schema.SqlPrimaryKeyConstraint,
            KnownTypes.Schema.SqlForeignKeyConstraint,
            KnownTypes.Schema.SqlDefaultConstraint,
            KnownTypes.Schema.SqlUniqueConstraint
        };
    }
}

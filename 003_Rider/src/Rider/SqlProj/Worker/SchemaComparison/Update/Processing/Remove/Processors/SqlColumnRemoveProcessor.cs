/*
 * Removes column elements by deleting their primary source, comments included, from the script
 * file. For column definitions the span is shortened so it ends at the offset that
 * CalculateDefinitionLastTokenOffset reports. Removal always reports success, so the base also
 * removes the column's secondary sources.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    [UsedImplicitly]
    internal class SqlColumnRemoveProcessor : RemoveProcessorBase, IRegisteredRemoveProcessor
    {
        protected override bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement)
        {
            var primarySourceWithComments = targetElement.PrimarySourceWithComments();
            var updateOperation = processingState.RemoveTextInFile(
                primarySourceWithComments.SourceName,
                primarySourceWithComments.Offset,
                GetLength(primarySourceWithComments));
            context.LogProjectChange(targetElement, updateOperation);

            return true;
        }

        /// <summary>
        /// Returns the length of the span to delete, counted from the source's Offset.
        /// </summary>
        private static int GetLength(ISourceInformation sourceInformation)
        {
            var scriptDom = sourceInformation.ScriptDom;
            // Anything that is not a column definition keeps its full recorded length.
            if (!SqlUpdateUtils.IsColumnDefinition(scriptDom)) return sourceInformation.Length;

            var definitionLastTokenOffset = SqlUpdateUtils.CalculateDefinitionLastTokenOffset(scriptDom);
            // A value of -1 means no end offset was found, and the full length is kept; otherwise
            // the length runs from the start to that offset. Example: Offset 100, Length 30 and an
            // end offset of 120 give a length of 20.
            if (definitionLastTokenOffset != -1) return definitionLastTokenOffset - sourceInformation.Offset; 
            
            return sourceInformation.Length;
        }

        public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
        {
            KnownTypes.Schema.SqlSimpleColumn,
            KnownTypes.Schema.SqlComputedColumn,
            KnownTypes.Schema.SqlColumnSet
        };
    }
}

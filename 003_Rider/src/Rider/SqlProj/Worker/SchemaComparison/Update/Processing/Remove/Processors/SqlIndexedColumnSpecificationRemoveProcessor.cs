/*
 * Handles indexed column specifications. Those whose column belongs to a FileTable are rejected as
 * NotSuitable. Every other one goes through the general removal in
 * GeneralRemoveProcessor.DoProcess, and that result is returned.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    [UsedImplicitly]
    internal class SqlIndexedColumnSpecificationRemoveProcessor : GeneralRemoveProcessor, IRegisteredRemoveProcessor
    {
        protected override bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement)
        {
            // The pattern matches only when Column is non-null and its Parent is a SqlFileTable; a
            // null Column, or any other parent, falls through to the general removal.
            if (!(targetElement is SqlIndexedColumnSpecification {Column: {Parent: SqlFileTable}}))
                return base.DoProcess(context, processingState, targetElement);

            context.LogElementRejected(targetElement, ElementRejectedReason.NotSuitable);
            return false;
        }

        /// <summary>
        /// Registers this processor for indexed column specifications through the interface; every
        /// other type keeps the general removal.
        /// </summary>
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
        {
            KnownTypes.Schema.SqlIndexedColumnSpecification
        };
    }
}

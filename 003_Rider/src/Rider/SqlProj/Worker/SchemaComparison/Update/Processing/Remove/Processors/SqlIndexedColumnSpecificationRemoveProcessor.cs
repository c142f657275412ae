using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    /// <summary>
    /// Uses the general removal unless the indexed column belongs to a FileTable; those are
    /// rejected, like FileTable system constraints.
    /// </summary>
    [UsedImplicitly]
    internal class SqlIndexedColumnSpecificationRemoveProcessor : GeneralRemoveProcessor
    {
        protected override bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement)
        {
            if (!(targetElement is SqlIndexedColumnSpecification {Column: {Parent: SqlFileTable}}))
                return base.DoProcess(context, processingState, targetElement);

            context.LogElementRejected(targetElement, ElementRejectedReason.NotSuitable);
            return false;
        }

        /// <summary>
        /// Declared with new because the base class already exposes HandlesTypes; this narrows the
        /// handled types to indexed column specifications.
        /// </summary>
        public new IEnumerable<OptionalType> HandlesTypes { get; } = new[]
        {
            KnownTypes.Schema.SqlIndexedColumnSpecification
        };
    }
}

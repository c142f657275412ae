/*
 * Limits which children a schema accepts during an add. Only extended properties and permission
 * statements are passed on to the general child handling.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors
{
    [UsedImplicitly]
    internal class SqlSchemaAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
    {
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[] { KnownTypes.Schema.SqlSchema };

        protected override bool DoProcessChild(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IModelElement me,
            IModelElement child)
        {
            // Only these two element classes reach the base child handling. The check is a runtime
            // type test on the child object.
            if (child is SqlExtendedProperty || child is SqlPermissionStatement)
            {
                return base.DoProcessChild(context, processingState, me, child);
            }

            // Every other child is logged as rejected with the NotSuitable reason, and false is
            // returned so the schema does not take it.
            context.LogElementRejectedByParent(me, child, ElementRejectedByParentReason.NotSuitable);
            return false;
        }
    }
}

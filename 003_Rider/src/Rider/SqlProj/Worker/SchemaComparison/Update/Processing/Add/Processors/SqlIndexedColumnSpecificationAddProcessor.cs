/*
 * Sends indexed column specifications through the general per-element file, except when the column
 * belongs to a file table; those are rejected as not suitable.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlIndexedColumnSpecificationAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        // An indexed column specification of a file table is part of the file table definition,
        // thus it is not added separately.
        
        KnownTypes.Schema.SqlIndexedColumnSpecification
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    )
    {
        // Each ?. step yields null when the element is not a SqlIndexedColumnSpecification or has
        // no column. Null does not match SqlFileTable, so those cases continue to the general
        // path.
        if ((element as SqlIndexedColumnSpecification)?.Column?.Parent is SqlFileTable)
        {
            context.LogElementRejected(element, ElementRejectedReason.NotSuitable);
            return false;
        }

        return base.DoProcessSelf(context, processingState, element);
    }
}

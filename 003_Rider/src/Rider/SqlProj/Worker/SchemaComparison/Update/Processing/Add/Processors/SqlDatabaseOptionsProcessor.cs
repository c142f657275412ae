/*
 * Adds database options through the general per-element file, but never attaches a child to them.
 * Every child is logged as not suitable and rejected.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlDatabaseOptionsProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        KnownTypes.Schema.SqlDatabaseOptions
    ];


    protected override bool DoProcessChild(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me,
        IModelElement child
    )
    {
        // The false result goes back to whichever processor forwarded the child, which then sees
        // it as unhandled.
        context.LogElementRejectedByParent(me, child, ElementRejectedByParentReason.NotSuitable);
        return false;
    }
}

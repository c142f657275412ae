/*
 * Decides where a new index of the listed kinds goes. An index that IsInlinedIndex reports is
 * rejected because it becomes part of another script. An owned index is handed to its owner's
 * processor as a child. An index with no owner gets its own file.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlIndexAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        // The indexes are part of the owning table's script when it has an owner.
        
        KnownTypes.Schema.SqlIndex,
        KnownTypes.Schema.SqlXmlIndex,
        KnownTypes.Schema.SqlColumnStoreIndex,
        KnownTypes.Schema.SqlSelectiveXmlIndex,
        KnownTypes.Schema.SqlSpatialIndex,
        KnownTypes.Schema.SqlTableTypeIndex
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    )
    {
        // This check comes before the owner lookup, so an inlined index is never also forwarded to
        // its owner.
        if (element.IsInlinedIndex())
        {
            context.LogElementRejected(element, ElementRejectedReason.WillBeInlined);
            return false;
        }

        IModelElement? owner = element.GetOwner();
        if (owner == null)
        {
            return base.DoProcessSelf(context, processingState, element);
        }

        // The owner's ProcessChild validates the owner first, so an index on a built-in or
        // external owner is rejected by that parent rather than filed.
        return processingState.GetAddProcessor(owner).ProcessChild(context, processingState, owner, element);
    }
}

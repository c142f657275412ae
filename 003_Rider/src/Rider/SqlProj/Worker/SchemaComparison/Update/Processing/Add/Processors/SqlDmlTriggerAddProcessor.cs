/*
 * Puts a new DML trigger into its owner's script by handing it to the owner's add processor as a
 * child. The trigger is then appended to the owner's queued or existing file.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlDmlTriggerAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        KnownTypes.Schema.SqlDmlTrigger
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    )
    {
        // With no owner, the trigger gets a file of its own through the general processor.
        IModelElement? parent = element.GetOwner();
        // parent is null for triggers on database as of DacFX ~152.1.13
        if (parent == null)
        {
            return base.DoProcessSelf(context, processingState, element);
        }

        // The owner processor's result is returned unchanged, so if the owner is rejected or has
        // no file to append to, the trigger is not added.
        return processingState.GetAddProcessor(parent).ProcessChild(context, processingState, parent, element);
    }
}

/*
 * Gathers each new linked server into one LinkedServers.sql in the element's folder through
 * AddToFile, appending when that file already exists or is queued.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlLinkedServerAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        KnownTypes.Schema.SqlLinkedServer
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    )
    {
        // The general per-element file is used only when AddToFile returns false.
        bool processed = AddToFile(context, processingState, element, "LinkedServers.sql");
        if (processed == false)
        {
            return base.DoProcessSelf(context, processingState, element);
        }

        return processed;
    }
}

/*
 * Adds a new database file element through the general per-element script file. Files marked
 * offline are the exception: they are logged as not suitable and skipped.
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
internal class SqlFileAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        KnownTypes.Schema.SqlFile
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    )
    {
        // The cast is needed only to read IsOffline.
        var file = (SqlFile)element;

        // Offline database files are not added to the project
        if (file.IsOffline)
        {
            context.LogElementRejected(element, ElementRejectedReason.NotSuitable);
            return false;
        }

        // Online files take GeneralAddProcessor's path, which names the file after the element
        // under context.GetPath.
        return base.DoProcessSelf(context, processingState, element);
    }
}

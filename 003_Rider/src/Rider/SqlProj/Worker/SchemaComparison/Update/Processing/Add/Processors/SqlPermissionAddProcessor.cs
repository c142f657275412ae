/*
 * Tries to append a new permission statement to the script of the object it secures, through that
 * object's add processor. If that does not work, the statement is collected in Permissions.sql.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlPermissionAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        KnownTypes.Schema.SqlPermissionStatement
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me
    )
    {
        // The cast is needed to read SecuredObject.
        var statement = (SqlPermissionStatement)me;

        // database on which the permission is being updated might be null for database roles as of DacFx 154.230.16
        if (statement.SecuredObject != null && processingState.GetAddProcessor(statement.SecuredObject)
                .ProcessChild(context, processingState, statement.SecuredObject, me))
        {
            return true;
        }


        // Reached when SecuredObject is null or its processor returned false, for example because
        // the object is built in, or has neither a queued file nor a target counterpart.
        bool processed = AddToFile(context, processingState, me, "Permissions.sql");
        if (processed == false)
        {
            return base.DoProcessSelf(context, processingState, me);
        }

        return processed;
    }
}

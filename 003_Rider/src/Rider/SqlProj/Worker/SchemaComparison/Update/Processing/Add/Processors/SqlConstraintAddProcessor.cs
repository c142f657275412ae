/*
 * Handles the listed constraint types, none of which is ever added on its own. DoProcessSelf
 * always logs a rejection and returns false. As a parent, a constraint forwards only extended
 * property children, passing each one to the add processor of the constraint's owner with that
 * owner as parent. Every other child is rejected as not suitable, as is an extended property of a
 * constraint with no owner.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlConstraintAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        // Constraints are added to *.sql file with create table statement as part of processing the table element
        
        KnownTypes.Schema.SqlCheckConstraint,
        KnownTypes.Schema.SqlEdgeConstraint,
        KnownTypes.Schema.SqlPrimaryKeyConstraint,
        KnownTypes.Schema.SqlForeignKeyConstraint,
        KnownTypes.Schema.SqlDefaultConstraint,
        KnownTypes.Schema.SqlUniqueConstraint
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    )
    {
        // The only choice made here is the logged reason, picked by IsFileTableSystemConstraint;
        // no path through this method adds anything.
        context.LogElementRejected(
            element,
            element.IsFileTableSystemConstraint()
                ? ElementRejectedReason.IsFileTableSystemConstraint
                : ElementRejectedReason.NotSuitable
        );
        return false;
    }


    protected override bool DoProcessChild(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me,
        IModelElement child
    )
    {
        // Extended properties of a constraint are passed on to the owner of the constraint.
        if (child is SqlExtendedProperty)
        {
            IModelElement? parent = me.GetOwner();

            if (parent != null)
            {
                // The owner's ProcessChild runs its own parent and child checks, so the property
                // can still be rejected there, and that result is returned as is.
                return processingState.GetAddProcessor(parent).ProcessChild(context, processingState, parent, child);
            }
        }


        // Reached for any child that is not an extended property and for an extended property
        // whose constraint has no owner.
        context.LogElementRejectedByParent(me, child, ElementRejectedByParentReason.NotSuitable);
        return false;
    }
}

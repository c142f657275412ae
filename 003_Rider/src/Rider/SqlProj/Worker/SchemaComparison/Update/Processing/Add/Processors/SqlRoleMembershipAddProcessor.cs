/*
 * Adds role memberships by first offering each one to its owner's add processor as a child.
 * Otherwise the membership is written to a file named RoleMemberships.sql, and the general
 * self-processing is the last resort.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors
{
    [UsedImplicitly]
    internal class SqlRoleMembershipAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
    {
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[] { KnownTypes.Schema.SqlRoleMembership };

        protected override bool DoProcessSelf(ProjectUpdateContext context, ProcessingState processingState, IModelElement element)
        {
            var owner = element.GetOwner();
            // The null check short-circuits before GetAddProcessor is called, so a membership with
            // no owner goes straight to the file step.
            if (owner != null && processingState.GetAddProcessor(owner).ProcessChild(context, processingState, owner,
                element))
            {
                return true;
            }

            var result = AddToFile(context, processingState, element, "RoleMemberships.sql");

            // When AddToFile reports failure, the base processing inherited from
            // GeneralAddProcessor is the final fallback.
            if (!result)
            {
                return base.DoProcessSelf(context, processingState, element);
            }

            return result;
        }
    }
}

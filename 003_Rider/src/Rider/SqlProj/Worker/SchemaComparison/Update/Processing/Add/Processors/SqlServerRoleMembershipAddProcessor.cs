/*
 * Adds server role memberships in three steps. It offers the element to its owner's processor as a
 * child, otherwise writes it to RoleMemberships.sql, and as a last resort uses the general
 * self-processing.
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
    internal class SqlServerRoleMembershipAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
    {
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[] { KnownTypes.Schema.SqlServerRoleMembership };

        protected override bool DoProcessSelf(ProjectUpdateContext context, ProcessingState processingState, IModelElement element)
        {
            var owner = element.GetOwner();
            // GetAddProcessor is reached only when an owner exists, and a true result from the
            // owner ends processing here.
            if (owner != null && processingState.GetAddProcessor(owner).ProcessChild(context, processingState, owner,
                element))
            {
                return true;
            }

            // This file name string matches the one SqlRoleMembershipAddProcessor passes to
            // AddToFile.
            var result = AddToFile(context, processingState, element, "RoleMemberships.sql");

            if (!result)
            {
                return base.DoProcessSelf(context, processingState, element);
            }

            return result;
        }
    }
}

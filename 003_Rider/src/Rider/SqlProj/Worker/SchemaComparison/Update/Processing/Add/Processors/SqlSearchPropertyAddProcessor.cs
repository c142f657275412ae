/*
 * Adds a search property through its owner: when an owner exists, the owner's add processor
 * decides through ProcessChild. Only search properties without an owner use the general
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
    internal class SqlSearchPropertyAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
    {
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[] { KnownTypes.Schema.SqlSearchProperty };

        protected override bool DoProcessSelf(ProjectUpdateContext context, ProcessingState processingState, IModelElement element)
        {
            var owner = element.GetOwner();
            if (owner == null)
            {
                return base.DoProcessSelf(context, processingState, element);
            }

            // Unlike the role membership processors, there is no file fallback here, so a false
            // result from the owner's processor is returned unchanged.
            return processingState.GetAddProcessor(owner).ProcessChild(context, processingState, owner, element);
        }
    }
}

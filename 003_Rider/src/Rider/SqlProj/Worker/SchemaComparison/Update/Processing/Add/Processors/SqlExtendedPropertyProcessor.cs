/*
 * Tries to place a new extended property inside the script of the object it describes, and
 * otherwise collects it in ExtendedProperties.sql. The host is first walked up to the nearest
 * ancestor that has no composing owner. That ancestor's add processor then receives the property
 * as a child. The shared file is used only when that processor declines or when the property has
 * no host.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlExtendedPropertyProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        // The extended properties are part of the other object's script when that object is being added
        
        KnownTypes.Schema.SqlExtendedProperty
    ];


    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me
    )
    {
        var property = (SqlExtendedProperty)me;

        // A property with no host skips the owner lookup and goes straight to the shared file.
        if (property.Host != null)
        {
            var ownerElement = GetClosestNonComposingParent(property.Host);

            // The processor is chosen by the non-composing owner's type, and that owner is the
            // element passed to it.
            if (processingState.GetAddProcessor(ownerElement).ProcessChild(
                context,
                processingState,
                ownerElement,
                me
            ))
            {
                return true;
            }
        }


        // Reached when there is no host or the owner's processor returned false.
        bool processed = AddToFile(context, processingState, me, "ExtendedProperties.sql");
        if (processed == false)
        {
            return base.DoProcessSelf(context, processingState, me);
        }

        return processed;
    }


    /// <summary>
    /// Returns the element itself when it has no owner or its owner is not composing; otherwise it
    /// recurses into the composing owner. Example: host A is composed by B, and B's owner does not
    /// compose it, so the result is B.
    /// </summary>
    private static IModelElement GetClosestNonComposingParent(IModelElement element)
    {
        var ownerInfo = element.GetOwnerInfo();

        if (ownerInfo?.Owner == null)
        {
            return element;
        }

        if (ownerInfo.ComposingOwner == null)
        {
            return element;
        }

        return GetClosestNonComposingParent(ownerInfo.ComposingOwner);
    }
}

/*
 * Adds a schema element to the project only after shared checks pass, then hands the work to a
 * subclass. ProcessSelf validates the element and then calls DoProcessSelf. ProcessChild validates
 * the parent first, then the child, and only then calls DoProcessChild. An element that is a
 * system object, built in, not scriptable, or external is rejected, and the reason is logged on
 * the context. When the parent fails, the rejection is logged as the child being rejected by that
 * parent. The bool result tells the caller whether the element was handled.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

internal abstract class AddProcessor : IAddProcessor
{
    /// <summary>
    /// Runs only for an element that already passed IsValidElement; it returns true when the
    /// element was turned into a project change.
    /// </summary>
    protected abstract bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    );


    /// <summary>
    /// Runs only after both me and child have passed validation.
    /// </summary>
    protected abstract bool DoProcessChild(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me,
        IModelElement child
    );


    /// <summary>
    /// The &amp;&amp; short-circuits, so DoProcessSelf never runs for a rejected element.
    /// </summary>
    public bool ProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me
    ) => IsValidElement(context, me)
         && DoProcessSelf(context, processingState, me);


    public bool ProcessChild(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me,
        IModelElement child
    )
    {
        // The parent is checked before the child, so a child under a bad parent is logged against
        // the parent and its own checks never run.
        if (IsValidParent(context, me, child) == false)
        {
            return false;
        }

        if (IsValidElement(context, child) == false)
        {
            return false;
        }

        return DoProcessChild(context, processingState, me, child);
    }


    /// <summary>
    /// Runs the same three checks as IsValidElement, in the same order, but logs through
    /// LogElementRejectedByParent with both elements named.
    /// </summary>
    private static bool IsValidParent(
        ProjectUpdateContext context,
        IModelElement parent,
        IModelElement child
    )
    {
        if (parent.GetSqlSchemaModel().PredefinedObjects.IsSystemObject(parent) || parent.IsBuiltIn())
        {
            context.LogElementRejectedByParent(parent, child, ElementRejectedByParentReason.ParentBuiltIn);
            return false;
        }

        if (parent.IsScriptable() == false)
        {
            context.LogElementRejectedByParent(parent, child, ElementRejectedByParentReason.ParentNotScriptable);
            return false;
        }

        if (parent.IsExternal())
        {
            context.LogElementRejectedByParent(parent, child, ElementRejectedByParentReason.ParentExternal);
            return false;
        }

        return true;
    }


    private static bool IsValidElement(
        ProjectUpdateContext context,
        IModelElement element
    )
    {
        // The checks stop at the first failure, so each rejection logs exactly one reason.
        if (element.GetSqlSchemaModel().PredefinedObjects.IsSystemObject(element) || element.IsBuiltIn())
        {
            context.LogElementRejected(element, ElementRejectedReason.BuiltIn);
            return false;
        }

        if (element.IsScriptable() == false)
        {
            context.LogElementRejected(element, ElementRejectedReason.NotScriptable);
            return false;
        }

        if (element.IsExternal())
        {
            context.LogElementRejected(element, ElementRejectedReason.External);
            return false;
        }

        return true;
    }
}

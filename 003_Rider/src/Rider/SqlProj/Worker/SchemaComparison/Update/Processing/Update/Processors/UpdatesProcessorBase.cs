/*
 * Shared flow for updating one changed element. Process runs a fixed chain of rejection checks,
 * then the overridable DoProcess, and on success deletes the target's secondary script texts. The
 * default DoProcess generates a script from the source element and puts it in place of the
 * target's primary text. Subclasses add type-specific gates or extra removals and then defer to
 * this base.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  internal abstract class UpdatesProcessorBase : IUpdatesProcessor
  {
    public bool Process(ProjectUpdateContext context, ProcessingState processingState, IModelElement source, ModelComparisonChangeDefinition changeDefinition)
    {
      // An element that was already handled returns false silently, without logging a rejection.
      if (processingState.IsProcessed(source))
      {
        return false;
      }

      // The checks run in order, so an element failing several of them is reported with the first
      // failing reason only.
      if (!changeDefinition.HasChanges())
      {
        context.LogElementRejected(source, ElementRejectedReason.NotSuitable);
        return false;
      }

      // The target must be script-sourced and have a primary source, because both DoProcess and
      // the supporting-statement removal work on its source positions.
      if (changeDefinition.TargetElement is not IScriptSourcedModelElement targetElement ||
          targetElement.PrimarySource == null)
      {
        context.LogElementRejected(source, ElementRejectedReason.NotScriptable);
        return false;
      }

      if (source.IsBuiltIn())
      {
        context.LogElementRejected(source, ElementRejectedReason.BuiltIn);
        return false;
      }

      var ownerInfo = source.GetOwnerInfo();
      // With the property pattern, null owner info passes this check.
      if (ownerInfo is { IsComposing: true })
      {
        context.LogElementRejected(source, ElementRejectedReason.Composing);
        return false;
      }

      if (ownerInfo != null && ownerInfo.IsParentDecorator())
      {
        context.LogElementRejected(source, ElementRejectedReason.ParentDecorator);
        return false;
      }

      // Supporting statements are removed only when DoProcess reports success.
      var processResult = DoProcess(context, processingState, source, changeDefinition);
      if (processResult)
      {
        RemoveAllSupportingStatements(context, processingState, targetElement);
      }

      return processResult;
    }


    protected virtual bool DoProcess(ProjectUpdateContext context, ProcessingState processingState, IModelElement source, ModelComparisonChangeDefinition changeDefinition)
    {
      // The script is generated from the source model, so the target file takes on the source's
      // definition.
      var scriptDom = context.ScriptGenerator.Generate(source);
      // The span that includes comments is replaced, so comments attached to the old definition
      // are overwritten as well.
      var primarySource = ((IScriptSourcedModelElement)changeDefinition.TargetElement).PrimarySourceWithComments();
      var projectChange = processingState.ReplaceTextInFile(primarySource.SourceName, primarySource.Offset, primarySource.Length, scriptDom);
      context.LogProjectChange(source, projectChange);
      return true;
    }

    /// <summary>
    /// Each secondary source span is deleted and logged against the target element.
    /// </summary>
    private static void RemoveAllSupportingStatements(ProjectUpdateContext context, ProcessingState processingState, IScriptSourcedModelElement scriptableElement)
    {
      foreach (var secondarySource in scriptableElement.SecondarySources)
      {
        var projectChange = processingState.RemoveTextInFile(secondarySource.SourceName, secondarySource.Offset, secondarySource.Length);
        context.LogProjectChange(scriptableElement, projectChange);
      }
    }
  }
}

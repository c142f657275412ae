/*
 * Fallback removal step. It deletes the target element's primary script text, together with the
 * comments attached to it, from its source file. It then logs the resulting project change against
 * that element and always reports success.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
  [UsedImplicitly]
  internal class GeneralRemoveProcessor : RemoveProcessorBase
  {
    protected override bool DoProcess(ProjectUpdateContext context, ProcessingState processingState, IScriptSourcedModelElement targetElement)
    {
      var projectChange = processingState.RemoveTextInFile(targetElement.PrimarySourceWithComments());
      context.LogProjectChange(targetElement, projectChange);
      return true;
    }
  }
}

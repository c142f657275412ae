/*
 * Update processor for tables. Before the base class regenerates the table script, it removes the
 * separately scripted constraints of the target table, whether the comparison found them equal or
 * modified. Each removal goes through the remove processor chosen for that target constraint.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using Microsoft.Data.Tools.Schema.Sql.Deployment;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  [UsedImplicitly]
  internal class SqlTableUpdatesProcessor : UpdatesProcessorBase, IRegisteredUpdatesProcessor
  {
    public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
    {
      KnownTypes.Schema.SqlTable
    };


    protected override bool DoProcess(ProjectUpdateContext context, ProcessingState processingState,
      Microsoft.Data.Tools.Schema.SchemaModel.IModelElement sourceElement, Microsoft.Data.Tools.Schema.SchemaModel.ModelComparisonChangeDefinition changeDefinition)
    {
      // For equal children, a source constraint has its target counterpart's script removed only
      // when that target is neither an inline constraint nor a file-table system constraint.
      foreach (var (sourceChild, targetChild) in changeDefinition.HierarchicalChildrenEqual)
      {
        if (sourceChild is SqlConstraint &&
            !SqlDeploymentPlanGenerator.IsInlineConstraint(targetChild) &&
            !targetChild.IsFileTableSystemConstraint())
        {
          processingState.GetRemoveProcessor(targetChild).Process(context, processingState, targetChild);
        }
      }

      // Modified children follow the same rule, using the target element recorded in each change
      // value.
      foreach (var (myElement, value) in changeDefinition.HierarchicalChildrenModified)
      {
        if (myElement is SqlConstraint &&
            !SqlDeploymentPlanGenerator.IsInlineConstraint(value.TargetElement) &&
            !value.TargetElement.IsFileTableSystemConstraint())
        {
          processingState.GetRemoveProcessor(value.TargetElement).Process(context, processingState, value.TargetElement);
        }
      }
      // The removals run first, and this method's result comes only from the base replacement,
      // whatever the removals did.
      return base.DoProcess(context, processingState, sourceElement, changeDefinition);
    }
  }
}

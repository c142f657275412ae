/*
 * Handles constraint elements without updating them itself. Each constraint is redirected to its
 * owning element, which is then processed by that owner's own processor with the owner's own
 * change definition. Constraints with no owner are rejected.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using JetBrains.Annotations;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;
using System.Collections.Generic;
using static Rider.SqlProj.Worker.Types.KnownTypes.Schema;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  [UsedImplicitly]
  internal class SqlConstraintUpdatesProcessor : UpdatesProcessorBase, IRegisteredUpdatesProcessor, IUpdatesProcessor
  {
    public IEnumerable<OptionalType> HandlesTypes { get; } = new OptionalType[6]
    {
      SqlCheckConstraint,
      SqlEdgeConstraint,
      SqlPrimaryKeyConstraint,
      SqlForeignKeyConstraint,
      SqlDefaultConstraint,
      SqlUniqueConstraint
    };

    protected override bool DoProcess(ProjectUpdateContext context, ProcessingState processingState,
      IModelElement source, ModelComparisonChangeDefinition changeDefinition)
    {
      IModelElement owner = source.GetOwner();
      if (owner != null)
      {
        // The processor and the change definition are both looked up for the owner, so the
        // constraint's own changeDefinition is not used. The owner's result becomes this call's
        // result.
        return processingState.GetUpdateProcessor(owner).Process(context, processingState, owner,
          context.GetChangeDefinition(owner));
      }

      // A constraint without an owner has no element to be written into, so it is logged as
      // NoOwner and reported as not processed.
      context.LogElementRejected(source, Models.ElementRejectedReason.NoOwner);
      return false;
    }
  }
}

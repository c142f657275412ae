/*
 * Update processor for views, applying the same encryption gate before the base script
 * replacement.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  [UsedImplicitly]
  internal class SqlViewUpdateProcessor : UpdatesProcessorBase, IRegisteredUpdatesProcessor
  {
    public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
    {
      KnownTypes.Schema.SqlView
    };

    protected override bool DoProcess(ProjectUpdateContext context, ProcessingState processingState, IModelElement source, ModelComparisonChangeDefinition changeDefinition)
    {
      // An encrypted view, or a source that is not a SqlView, is logged as rejected with the
      // Encrypted reason. It yields false, so the target's secondary script text is kept.
      if (source is SqlView sqlView && !sqlView.IsEncrypted)
      {
        return base.DoProcess(context, processingState, source, changeDefinition);
      }

      context.LogElementRejected(source, ElementRejectedReason.Encrypted);
      return false;
    }
  }
}

/*
 * Picks the updates processor for a model element; the result may be null when none applies.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Provider;

internal interface IUpdatesProcessorProvider
{
  [CanBeNull] 
  IUpdatesProcessor GetFor(IModelElement modelElement);
}

/*
 * Picks the remove processor for a model element; the result may be null when none applies.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Provider;

internal interface IRemoveProcessorProvider
{
  [CanBeNull] 
  IRemoveProcessor GetFor(IModelElement modelElement);
}

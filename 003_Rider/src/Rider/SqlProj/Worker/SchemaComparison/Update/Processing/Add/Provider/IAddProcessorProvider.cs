/*
 * Picks the add processor for a model element; the result may be null when none applies.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Provider;

internal interface IAddProcessorProvider
{
  [CanBeNull] 
  IAddProcessor GetFor(IModelElement modelElement);
}

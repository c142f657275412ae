/*
 * Add processor that also declares the model types it handles.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;

internal interface IRegisteredAddProcessor : IAddProcessor
{
  IEnumerable<OptionalType> HandlesTypes { get; }
}

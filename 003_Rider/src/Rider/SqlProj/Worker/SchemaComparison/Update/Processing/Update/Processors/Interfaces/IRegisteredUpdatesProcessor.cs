/*
 * Updates processor that also declares the model types it handles.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;

internal interface IRegisteredUpdatesProcessor : IUpdatesProcessor
{
  IEnumerable<OptionalType> HandlesTypes { get; }
}

/*
 * Remove processor that also declares the model types it handles.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;

internal interface IRegisteredRemoveProcessor : IRemoveProcessor
{
  IEnumerable<OptionalType> HandlesTypes { get; }
}

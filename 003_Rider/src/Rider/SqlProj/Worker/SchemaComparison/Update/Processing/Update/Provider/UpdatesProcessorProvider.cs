/*
 * Picks the update processor for a model element by the element's runtime type, falling back to
 * GeneralUpdatesProcessor. The constructor indexes each registered processor under every handled
 * type that reports itself as available. Unavailable types are skipped, so elements of those types
 * reach the fallback.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Provider
{
  internal class UpdatesProcessorProvider : IUpdatesProcessorProvider
  {
    private readonly GeneralUpdatesProcessor myFallbackProcessor;
    private readonly IDictionary<Type, IRegisteredUpdatesProcessor> myUpdatesProcessors;

    public UpdatesProcessorProvider(IEnumerable<IRegisteredUpdatesProcessor> updatesProcessors, GeneralUpdatesProcessor fallbackProcessor)
    {
      myFallbackProcessor = fallbackProcessor;
      myUpdatesProcessors = new Dictionary<Type, IRegisteredUpdatesProcessor>();
      foreach (IRegisteredUpdatesProcessor registeredUpdatesProcessor in updatesProcessors)
      {
        // If two processors list the same type, the one registered later overwrites the earlier
        // entry.
        foreach (OptionalType availableType in registeredUpdatesProcessor.HandlesTypes.Where(x => x.IsAvailable()))
          myUpdatesProcessors[availableType.GetUnderlyingType()] = registeredUpdatesProcessor;
      }
    }

    public IUpdatesProcessor GetFor(IModelElement modelElement)
    {
      Type type = modelElement.GetType();
      // Only an exact type match counts. A subclass of a registered type gets the fallback
      // processor.
      return myUpdatesProcessors.ContainsKey(type) ? myUpdatesProcessors[type] : myFallbackProcessor;
    }
  }
}

/*
 * Maps model element runtime types to the removal processor registered for them, and falls back to
 * the general processor for any type without an entry. The map is filled once in the constructor.
 * Lookup uses the element's exact runtime type, so a subclass of a handled type gets the fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Provider
{
  internal class RemoveProcessorProvider : IRemoveProcessorProvider
  {
    private readonly GeneralRemoveProcessor myFallbackProcessor;
    private readonly IDictionary<Type, IRegisteredRemoveProcessor> myRemoveProcessors;

    public RemoveProcessorProvider(IEnumerable<IRegisteredRemoveProcessor> removeProcessors, GeneralRemoveProcessor fallbackProcessor)
    {
      myFallbackProcessor = fallbackProcessor;
      myRemoveProcessors = new Dictionary<Type, IRegisteredRemoveProcessor>();

      foreach (var processor in removeProcessors)
      {
        // Only types that pass their IsAvailable check get an entry; the rest are left to the
        // fallback.
        var availableTypes = processor.HandlesTypes.Where(x => x.IsAvailable());
        foreach (var availableType in availableTypes)
        {
          // This uses indexer assignment rather than Add, so if two processors claim the same
          // type, the one enumerated later wins instead of throwing.
          myRemoveProcessors[availableType.GetUnderlyingType()] = processor;
        }
      }
    }

    public IRemoveProcessor GetFor(IModelElement modelElement)
    {
      var type = modelElement.GetType();
      if (!myRemoveProcessors.ContainsKey(type))
      {
        return myFallbackProcessor;
      }

      return myRemoveProcessors[type];
    }
  }
}

/*
 * Builds a map once, at construction, from each available handled type to the registered add
 * processor that claims it. Lookups then match an element's exact runtime type, and any type not
 * in the map falls back to the general processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Provider
{
    internal class AddProcessorProvider : IAddProcessorProvider
    {
        private readonly GeneralAddProcessor myGeneralAddProcessor;
        private readonly IDictionary<Type, IRegisteredAddProcessor> myTypeToProcessorMap;

        public AddProcessorProvider(
            IEnumerable<IRegisteredAddProcessor> addProcessors,
            GeneralAddProcessor generalAddProcessor)
        {
            myGeneralAddProcessor = generalAddProcessor;
            myTypeToProcessorMap = new Dictionary<Type, IRegisteredAddProcessor>();
            foreach (var addProcessor in addProcessors)
            {
                // Types whose IsAvailable is false are left out of the map, so their elements go
                // to the general processor.
                var availableKnownTypes = addProcessor.HandlesTypes.Where(x => x.IsAvailable());
                foreach (var availableKnownType in availableKnownTypes)
                {
                    // The indexer assignment means that if two processors claim the same type, the
                    // one enumerated last wins.
                    myTypeToProcessorMap[availableKnownType.GetUnderlyingType()] = addProcessor;
                }
            }
        }

        public IAddProcessor GetFor(IModelElement modelElement)
        {
            var type = modelElement.GetType();
            // Only the exact runtime type is matched; a subclass of a mapped type gets the general
            // processor.
            return myTypeToProcessorMap.ContainsKey(type)
                ? myTypeToProcessorMap[type]
                : myGeneralAddProcessor;
        }
    }
}

/*
 * Chooses the property update processor for a model option by its property name, with the general
 * processor as the default.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Provider
{
  /// <summary>
  /// Implementation of <c cref="IModelPropertyProcessorProvider">IModelPropertyProcessorProvider</c> which
  /// uses list of processors and selects it based on "PropertyName" of the processor.
  /// </summary>
  internal class ModelPropertyProcessorProvider : IModelPropertyProcessorProvider
  {
    private readonly GeneralModelPropertyUpdateProcessor myGeneralUpdateProcessor;
    /// <summary>
    /// Keys use the default string comparer, which is ordinal and case-sensitive, so a lookup must
    /// match PropertyName exactly.
    /// </summary>
    private readonly IDictionary<string, IModelPropertyUpdateProcessor> myNameToProcessorMap;

    public ModelPropertyProcessorProvider(IEnumerable<IRegisteredModelPropertyUpdateProcessor> processors, GeneralModelPropertyUpdateProcessor generalUpdateProcessor)
    {
      myGeneralUpdateProcessor = generalUpdateProcessor;
      myNameToProcessorMap = new Dictionary<string, IModelPropertyUpdateProcessor>();

      foreach (var processor in processors)
      {
        // A later processor with the same PropertyName replaces an earlier one instead of
        // throwing.
        myNameToProcessorMap[processor.PropertyName] = processor;
      }
    }

    public IModelPropertyUpdateProcessor GetFor(string propertyName)
    {
      // Any name without a registered processor gets the general processor.
      if (!myNameToProcessorMap.ContainsKey(propertyName))
      {
        return myGeneralUpdateProcessor;
      }

      return myNameToProcessorMap[propertyName];
    }
  }
}

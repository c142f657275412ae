/*
 * Update processor for XML schema collections. Generated collections are handed to a dedicated
 * processor that adds them, and all others go through the base script replacement.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.XML;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  [UsedImplicitly]
  internal class SqlXmlSchemaCollectionUpdateProcessor : UpdatesProcessorBase, IRegisteredUpdatesProcessor
  {
    /// <summary>
    /// Supplied through the constructor and used only for generated source collections.
    /// </summary>
    private readonly XmlSchemaCollectionProcessor myXMLSchemaCollectionProcessor;

    public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
    {
      KnownTypes.Schema.SqlXmlSchemaCollection
    };

    public SqlXmlSchemaCollectionUpdateProcessor(XmlSchemaCollectionProcessor xmlSchemaCollectionProcessor)
    {
      myXMLSchemaCollectionProcessor = xmlSchemaCollectionProcessor;
    }

    protected override bool DoProcess(ProjectUpdateContext context, ProcessingState processingState, IModelElement source, ModelComparisonChangeDefinition changeDefinition)
    {
      // The cast relies on this processor receiving only SqlXmlSchemaCollection sources, as
      // HandlesTypes lists. The add result is returned, and true lets the base Process remove
      // supporting statements.
      if (source.IsGenerated())
      {
        return myXMLSchemaCollectionProcessor.AddXmlSchemaCollection(context, processingState, (SqlXmlSchemaCollection)source);
      }

      return base.DoProcess(context, processingState, source, changeDefinition);
    }
  }
}

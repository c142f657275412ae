/*
 * Removes XML schema collection elements in one of two ways. Those that IsGenerated reports true
 * for go to XmlSchemaCollectionProcessor.RemoveXmlSchemaCollection, whose result decides success.
 * The rest have their primary source text, comments included, removed from the script file, and
 * they always succeed.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.XML;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    [UsedImplicitly]
    internal class SqlXmlSchemaCollectionRemoveProcessor : RemoveProcessorBase, IRegisteredRemoveProcessor
    {
        /// <summary>
        /// Helper used here only for generated collections.
        /// </summary>
        private readonly XmlSchemaCollectionProcessor myXMLSchemaCollectionProcessor;
        
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
        {
            KnownTypes.Schema.SqlXmlSchemaCollection
        };

        public SqlXmlSchemaCollectionRemoveProcessor(XmlSchemaCollectionProcessor xmlSchemaCollectionProcessor)
        {
            myXMLSchemaCollectionProcessor = xmlSchemaCollectionProcessor;
        }

        protected override bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement)
        {
            if (targetElement.IsGenerated())
            {
                // The cast to SqlXmlSchemaCollection throws InvalidCastException if a generated
                // element of another type reaches this point.
                return myXMLSchemaCollectionProcessor.RemoveXmlSchemaCollection(
                    context, processingState, (SqlXmlSchemaCollection) targetElement);
            }

            // Success here lets the base also remove the collection's secondary sources.
            var updateOperation = processingState.RemoveTextInFile(targetElement.PrimarySourceWithComments());
            context.LogProjectChange(targetElement, updateOperation);
            return true;
        }
    }
}

/*
 * Declares the XMLSchemaCollections folder for XML schema collections, which the combined layout
 * places under their schema folder.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class XMLSchemaCollectionsFolder : IFileStructureFolder
    {
        public string Name => "XMLSchemaCollections";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlXmlSchemaCollection };
    }
}

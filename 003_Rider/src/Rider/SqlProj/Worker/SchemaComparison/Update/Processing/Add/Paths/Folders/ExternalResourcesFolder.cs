/*
 * Declares the top-level External Resources folder for external file formats and external data
 * sources. The false flag means the combined layout never prefixes it with a schema folder.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class ExternalResourcesFolder : IFileStructureFolder
    {
        public string Name => "External Resources";
        public bool CanBeUnderSchemaFolder => false;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlExternalFileFormat,
            KnownTypes.Schema.SqlExternalDataSource
        };
    }
}

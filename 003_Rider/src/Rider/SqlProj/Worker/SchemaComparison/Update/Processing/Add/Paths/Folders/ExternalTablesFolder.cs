/*
 * Declares the External Tables folder. Nesting is allowed, but BySchemaPathProvider gives
 * SqlExternalTable no schema folder, so these tables end up at the top level.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class ExternalTablesFolder : IFileStructureFolder
    {
        public string Name => "External Tables";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlExternalTable };
    }
}

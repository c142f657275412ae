/*
 * Declares the Stored Procedures folder for SqlProcedure, which the combined layout places under
 * the schema folder when a schema name exists.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class StoredProceduresFolder : IFileStructureFolder
    {
        public string Name => "Stored Procedures";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlProcedure };
    }
}

/*
 * Declares the FileTables folder for SqlFileTable, which is nested under the schema folder in the
 * combined layout because that type is schema-scoped there.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class FileTablesFolder : IFileStructureFolder
    {
        public string Name => "FileTables";
        public bool CanBeUnderSchemaFolder => true;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlFileTable };
    }
}

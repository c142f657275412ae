/*
 * Declares the Database Triggers folder for SqlDatabaseDdlTrigger, which is always placed at the
 * top level rather than under a schema folder.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class DatabaseTriggersFolder : IFileStructureFolder
    {
        public string Name => "Database Triggers";
        public bool CanBeUnderSchemaFolder => false;
        
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[] { KnownTypes.Schema.SqlDatabaseDdlTrigger };
    }
}

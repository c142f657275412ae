/*
 * Declares the Tables folder for tables and the objects attached to them, nested under the schema
 * folder in the combined layout.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class TablesFolder : IFileStructureFolder
    {
        public string Name => "Tables";
        public bool CanBeUnderSchemaFolder => true;
        
        /// <summary>
        /// Constraints, indexes, statistics and DML triggers share the table folder. Every type
        /// listed here is also in BySchemaPathProvider's set, so each one gets the schema prefix.
        /// </summary>
        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlTable,
            KnownTypes.Schema.SqlDefaultConstraint,
            KnownTypes.Schema.SqlCheckConstraint,
            KnownTypes.Schema.SqlPrimaryKeyConstraint,
            KnownTypes.Schema.SqlForeignKeyConstraint,
            KnownTypes.Schema.SqlUniqueConstraint,
            KnownTypes.Schema.SqlIndex,
            KnownTypes.Schema.SqlSpatialIndex,
            KnownTypes.Schema.SqlXmlIndex,
            KnownTypes.Schema.SqlStatistic,
            KnownTypes.Schema.SqlDmlTrigger,
        };
    }
}

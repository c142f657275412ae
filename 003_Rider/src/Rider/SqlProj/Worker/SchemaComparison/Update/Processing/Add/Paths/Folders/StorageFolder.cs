/*
 * Declares the top-level Storage folder for filegroups, files, full-text catalogs and stop lists,
 * partition functions and schemes, and search property lists. The combined layout returns just
 * this folder's name, because nesting is disabled and none of these types is schema-scoped.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class StorageFolder : IFileStructureFolder
    {
        public string Name => "Storage";
        public bool CanBeUnderSchemaFolder => false;

        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlFullTextStopList,
            KnownTypes.Schema.SqlFilegroup,
            KnownTypes.Schema.SqlFile,
            KnownTypes.Schema.SqlFullTextCatalog,
            KnownTypes.Schema.SqlPartitionFunction,
            KnownTypes.Schema.SqlPartitionScheme,
            KnownTypes.Schema.SqlSearchPropertyList,
        };
    }
}

/*
 * Declares the User Defined Types folder for user-defined data types, user-defined types and table
 * types. All three are schema-scoped, so the combined layout nests them under the schema folder.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class UserDefinedFileStructuresFolder : IFileStructureFolder
    {
        public string Name => "User Defined Types";
        public bool CanBeUnderSchemaFolder => true;

        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlUserDefinedDataType,
            KnownTypes.Schema.SqlUserDefinedType,
            KnownTypes.Schema.SqlTableType,
        };
    }
}

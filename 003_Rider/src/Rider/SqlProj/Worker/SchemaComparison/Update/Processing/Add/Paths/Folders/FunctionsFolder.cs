/*
 * Declares the Functions folder, grouping scalar, inline and multi-statement table-valued
 * functions together with aggregates. All four types are in BySchemaPathProvider's schema-scoped
 * set, so they land under the schema folder in the combined layout.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders
{
    internal class FunctionsFolder : IFileStructureFolder
    {
        public string Name => "Functions";
        public bool CanBeUnderSchemaFolder => true;

        public IEnumerable<OptionalType> TypesToPlaceHere { get; } = new[]
        {
            KnownTypes.Schema.SqlScalarFunction,
            KnownTypes.Schema.SqlInlineTableValuedFunction,
            KnownTypes.Schema.SqlMultiStatementTableValuedFunction,
            KnownTypes.Schema.SqlAggregate
        };
    }
}

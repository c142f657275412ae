/*
 * Gives a schema-name folder to elements whose type is in a fixed set of schema-scoped types, and
 * an empty path to every other element. The element's class type is wrapped in OptionalType before
 * the set lookup, so membership depends on OptionalType equality and hashing.
 */
using System.Collections.Generic;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Types;
using JetBrains.Annotations;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths
{
    [UsedImplicitly]
    internal class BySchemaPathProvider : IFilePathProvider
    {
        /// <summary>
        /// Types not listed here get no schema folder from this provider, and so none in the
        /// combined layout either. These include SqlExternalTable and all the security, server,
        /// service broker and storage types.
        /// </summary>
        private readonly HashSet<OptionalType> mySchemaScopedObjectTypes = new()
        {
            KnownTypes.Schema.SqlScalarFunction,
            KnownTypes.Schema.SqlInlineTableValuedFunction,
            KnownTypes.Schema.SqlMultiStatementTableValuedFunction,
            KnownTypes.Schema.SqlAggregate,
            KnownTypes.Schema.SqlRule,
            KnownTypes.Schema.SqlSequence,
            KnownTypes.Schema.SqlProcedure,
            KnownTypes.Schema.SqlSynonym,
            KnownTypes.Schema.SqlTable,
            KnownTypes.Schema.SqlDefault,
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
            KnownTypes.Schema.SqlUserDefinedDataType,
            KnownTypes.Schema.SqlUserDefinedType,
            KnownTypes.Schema.SqlTableType,
            KnownTypes.Schema.SqlView,
            KnownTypes.Schema.SqlIndex,
            KnownTypes.Schema.SqlXmlIndex,
            KnownTypes.Schema.SqlXmlSchemaCollection,
            KnownTypes.Schema.SqlFileTable
        };

        public string Layout => "BySchema";

        public string GetPath(IModelElement modelElement)
        {
            // An empty string, not null, comes back both for unlisted types and when GetSchema
            // yields null, so callers only need an IsNullOrEmpty check.
            return mySchemaScopedObjectTypes.Contains(new OptionalType(modelElement.ElementClass.Type))
                ? modelElement.GetSchema()?.GetName(ElementNameStyle.FullyQualifiedName) ?? string.Empty
                : string.Empty;
        }
    }
}

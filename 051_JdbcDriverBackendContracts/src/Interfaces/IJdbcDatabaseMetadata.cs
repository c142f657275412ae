/*
 * Declares the metadata lookups of a connection. A few calls return scalar facts about the server
 * and the user. The catalog queries each return an IJdbcResultSet, whose rows are then read by
 * cursor moves into an IRowsReceiver.
 */
namespace JdbcDriver.Backend.Contracts.Interfaces
{
    /// <summary>
    /// <p>What a connection tells of its database; the lookups answer with result sets whose columns are JDBC's.</p>
    /// </summary>
    public interface IJdbcDatabaseMetadata
    {
        string GetServerVersion();
        int GetDatabaseMajorVersion();
        int GetDatabaseMinorVersion();
        string GetUserName();
        string GetUrl();
        int GetMaxConnections();
        IJdbcResultSet GetCatalogs();
        /// <summary>
        /// Parameters named as patterns take search patterns. Nullable catalog and schema arguments
        /// may be left null, which drops that criterion instead of matching an empty name.
        /// </summary>
        IJdbcResultSet GetSchemas(string? catalog, string? schemaNamePattern);
        IJdbcResultSet GetTableTypes();
        IJdbcResultSet GetTypeInfo();
        IJdbcResultSet GetClientInfoProperties();
        /// <summary>
        /// types limits which table types are returned, and null asks for all of them. The valid
        /// names are the ones GetTableTypes lists.
        /// </summary>
        IJdbcResultSet GetTables(string? catalog, string? schemaPattern, string? tablePattern, string[]? types);
        IJdbcResultSet GetColumns(string? catalog, string? schemaPattern, string? tablePattern, string? columnPattern);
        IJdbcResultSet GetColumnPrivileges(string? catalog, string? schema, string? table, string? columnPattern);
        IJdbcResultSet GetTablePrivileges(string? catalog, string? schemaPattern, string? tablePattern);
        /// <summary>
        /// Key lookups need an exact table name, which is why table is the one argument here that
        /// cannot be null.
        /// </summary>
        IJdbcResultSet GetPrimaryKeys(string? catalog, string? schema, string table);
        IJdbcResultSet GetImportedKeys(string? catalog, string? schema, string table);
        IJdbcResultSet GetExportedKeys(string? catalog, string? schema, string table);
        /// <summary>
        /// Returns the foreign keys of the foreign table that point at keys of the parent table.
        /// Both tables are named exactly, not by pattern.
        /// </summary>
        IJdbcResultSet GetCrossReference(string? parentCatalog, string? parentSchema, string parentTable, string? foreignCatalog, string? foreignSchema, string foreignTable);
        /// <summary>
        /// unique limits the result to unique indexes. approximate allows index statistics that
        /// need not be exact.
        /// </summary>
        IJdbcResultSet GetIndexInfo(string? catalog, string? schema, string table, bool unique, bool approximate);
        IJdbcResultSet GetBestRowIdentifier(string? catalog, string? schema, string table, int scope, bool nullable);
        IJdbcResultSet GetVersionColumns(string? catalog, string? schema, string table);
        IJdbcResultSet GetProcedures(string? catalog, string? schemaPattern, string? procedureNamePattern);
        IJdbcResultSet GetProcedureColumns(string? catalog, string? schemaPattern, string? procedureNamePattern, string? columnNamePattern);
        IJdbcResultSet GetFunctions(string? catalog, string? schemaPattern, string? functionNamePattern);
        IJdbcResultSet GetFunctionColumns(string? catalog, string? schemaPattern, string? functionNamePattern, string? columnNamePattern);
        IJdbcResultSet GetPseudoColumns(string? catalog, string? schemaPattern, string? tableNamePattern, string? columnNamePattern);
        /// <summary>
        /// types narrows the result by the SQL type codes of the user-defined types, and null keeps
        /// them all.
        /// </summary>
        IJdbcResultSet GetUDTs(string? catalog, string? schemaPattern, string? typeNamePattern, int[]? types);
        IJdbcResultSet GetAttributes(string? catalog, string? schemaPattern, string? typeNamePattern, string? attributeNamePattern);
        IJdbcResultSet GetSuperTables(string? catalog, string? schemaPattern, string? tableNamePattern);
        IJdbcResultSet GetSuperTypes(string? catalog, string? schemaPattern, string? typeNamePattern);
    }
}

/*
 * Every metadata call runs on the one connection given at construction. Most calls run a catalog
 * procedure with the frontend's arguments as named parameters, a few run a fixed query, and the
 * rest return an empty result that has only columns. Results whose rows carry type codes go
 * through Filtered, which attaches a filter to their DATA_TYPE column. Version numbers are parsed
 * from the server version string passed in, and single values such as the user name come from
 * Scalar.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Jdbc.ResultSets;
using SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns.Filters;

namespace SqlServerDriver.Backend.Jdbc.Metadata;

/// <summary>
/// The database's metadata through the server's catalog procedures, called with the frontend's
/// names and patterns as parameters. Their type columns hold ODBC codes, which are read as JDBC's.
/// What the server does not have (client info properties, pseudo columns, user-defined type
/// hierarchies) is an empty result.
/// </summary>
internal class SqlServerDatabaseMetadata(SqlServerConnection connection, string serverVersion, string connectionString) : IJdbcDatabaseMetadata
{
    public string GetServerVersion() => serverVersion;

    /// <summary>
    /// For a server version of 15.0.2000.5 this gives 15, and GetDatabaseMinorVersion gives 0.
    /// </summary>
    public int GetDatabaseMajorVersion() => VersionPart(0);

    public int GetDatabaseMinorVersion() => VersionPart(1);

    /// <summary>
    /// A null or non-string result becomes an empty string.
    /// </summary>
    public string GetUserName() => Scalar("SELECT SYSTEM_USER") as string ?? string.Empty;

    /// <summary>
    /// The connection string the connection was opened with, without its password.
    /// </summary>
    public string GetUrl()
    {
        // The builder parses the string into keys, so the password entry is dropped wherever it
        // sits. The remaining keys are written back in the builder's own form.
        var builder = new SqlConnectionStringBuilder(connectionString);
        builder.Remove("Password");
        return builder.ConnectionString;
    }

    /// <summary>
    /// Convert.ToInt32 turns a null result into 0.
    /// </summary>
    public int GetMaxConnections() => Convert.ToInt32(Scalar("SELECT @@MAX_CONNECTIONS"));

    /// <summary>
    /// Lists every database the server reports, sorted by name; the method takes no filter.
    /// </summary>
    public IJdbcResultSet GetCatalogs() => connection.ExecuteQuery("SELECT name AS TABLE_CAT FROM sys.databases ORDER BY name");

    /// <summary>
    /// The pattern travels as a typed parameter of sp_executesql rather than inside the SQL text. A
    /// null pattern lists every schema of the current database. The catalog argument is not used.
    /// </summary>
    public IJdbcResultSet GetSchemas(string? catalog, string? schemaNamePattern) =>
        connection.ExecuteProcedure("sys.sp_executesql",
            ("@stmt", "SELECT name AS TABLE_SCHEM, DB_NAME() AS TABLE_CATALOG FROM sys.schemas WHERE @pattern IS NULL OR name LIKE @pattern ORDER BY name"),
            ("@params", "@pattern sysname"), ("@pattern", schemaNamePattern));

    /// <summary>
    /// A fixed list of three table types.
    /// </summary>
    public IJdbcResultSet GetTableTypes() =>
        connection.ExecuteQuery("SELECT 'SYSTEM TABLE' AS TABLE_TYPE UNION ALL SELECT 'TABLE' UNION ALL SELECT 'VIEW'");

    public IJdbcResultSet GetTypeInfo() => Filtered(connection.ExecuteProcedure("sys.sp_datatype_info"));

    /// <summary>
    /// Each empty result is a zero-row query whose columns all have type sysname and carry the
    /// given names.
    /// </summary>
    public IJdbcResultSet GetClientInfoProperties() => Empty("NAME", "MAX_LEN", "DEFAULT_VALUE", "DESCRIPTION");

    /// <summary>
    /// The types become a quoted, comma-separated list with inner quotes doubled, so TABLE and VIEW
    /// give 'TABLE','VIEW'. Null types leave out the type filter.
    /// </summary>
    public IJdbcResultSet GetTables(string? catalog, string? schemaPattern, string? tablePattern, string[]? types) =>
        connection.ExecuteProcedure("sys.sp_tables", ("@table_name", tablePattern), ("@table_owner", schemaPattern), ("@table_qualifier", catalog),
            ("@table_type", types is null ? null : string.Join(",", types.Select(type => "'" + type.Replace("'", "''") + "'"))));

    /// <summary>
    /// A null table pattern becomes %, which matches every table. Other null arguments are passed
    /// as null.
    /// </summary>
    public IJdbcResultSet GetColumns(string? catalog, string? schemaPattern, string? tablePattern, string? columnPattern) =>
        Filtered(connection.ExecuteProcedure("sys.sp_columns", ("@table_name", tablePattern ?? "%"), ("@table_owner", schemaPattern),
            ("@table_qualifier", catalog), ("@column_name", columnPattern)));

    /// <summary>
    /// Every argument is passed through unchanged, nulls included.
    /// </summary>
    public IJdbcResultSet GetColumnPrivileges(string? catalog, string? schema, string? table, string? columnPattern) =>
        connection.ExecuteProcedure("sys.sp_column_privileges", ("@table_name", table), ("@table_owner", schema), ("@table_qualifier", catalog),
            ("@column_name", columnPattern));

    /// <summary>
    /// A null table pattern becomes %, as in GetColumns.
    /// </summary>
    public IJdbcResultSet GetTablePrivileges(string? catalog, string? schemaPattern, string? tablePattern) =>
        connection.ExecuteProcedure("sys.sp_table_privileges", ("@table_name", tablePattern ?? "%"), ("@table_owner", schemaPattern),
            ("@table_qualifier", catalog));

    public IJdbcResultSet GetPrimaryKeys(string? catalog, string? schema, string table) =>
        connection.ExecuteProcedure("sys.sp_pkeys", ("@table_name", table), ("@table_owner", schema), ("@table_qualifier", catalog));

    /// <summary>
    /// Imported keys are found by naming this table on the foreign key side of sp_fkeys.
    /// </summary>
    public IJdbcResultSet GetImportedKeys(string? catalog, string? schema, string table) =>
        connection.ExecuteProcedure("sys.sp_fkeys", ("@fktable_name", table), ("@fktable_owner", schema), ("@fktable_qualifier", catalog));

    /// <summary>
    /// Exported keys use the same procedure, but with this table on the primary key side.
    /// </summary>
    public IJdbcResultSet GetExportedKeys(string? catalog, string? schema, string table) =>
        connection.ExecuteProcedure("sys.sp_fkeys", ("@pktable_name", table), ("@pktable_owner", schema), ("@pktable_qualifier", catalog));

    /// <summary>
    /// Both sides are given, so only keys linking this parent table to this foreign table come
    /// back.
    /// </summary>
    public IJdbcResultSet GetCrossReference(string? parentCatalog, string? parentSchema, string parentTable, string? foreignCatalog,
        string? foreignSchema, string foreignTable) =>
        connection.ExecuteProcedure("sys.sp_fkeys", ("@pktable_name", parentTable), ("@pktable_owner", parentSchema), ("@pktable_qualifier", parentCatalog),
            ("@fktable_name", foreignTable), ("@fktable_owner", foreignSchema), ("@fktable_qualifier", foreignCatalog));

    /// <summary>
    /// The booleans become the procedure's one-letter flags: unique gives Y and otherwise N;
    /// approximate gives Q and otherwise E.
    /// </summary>
    public IJdbcResultSet GetIndexInfo(string? catalog, string? schema, string table, bool unique, bool approximate) =>
        connection.ExecuteProcedure("sys.sp_statistics", ("@table_name", table), ("@table_owner", schema), ("@table_qualifier", catalog),
            ("@is_unique", unique ? "Y" : "N"), ("@accuracy", approximate ? "Q" : "E"));

    /// <summary>
    /// JDBC's scopes: 0 for the row only while on it, 1 for the transaction, 2 for the session; the
    /// server knows the first two.
    /// </summary>
    public IJdbcResultSet GetBestRowIdentifier(string? catalog, string? schema, string table, int scope, bool nullable) =>
        Filtered(connection.ExecuteProcedure("sys.sp_special_columns", ("@table_name", table), ("@table_owner", schema), ("@qualifier", catalog),
            ("@col_type", "R"), ("@scope", scope == 0 ? "C" : "T"), ("@nullable", nullable ? "U" : "O")));

    /// <summary>
    /// Column type V asks for version columns, rather than the row identifier type R used for the
    /// best row identifier.
    /// </summary>
    public IJdbcResultSet GetVersionColumns(string? catalog, string? schema, string table) =>
        Filtered(connection.ExecuteProcedure("sys.sp_special_columns", ("@table_name", table), ("@table_owner", schema), ("@qualifier", catalog),
            ("@col_type", "V")));

    public IJdbcResultSet GetProcedures(string? catalog, string? schemaPattern, string? procedureNamePattern) =>
        connection.ExecuteProcedure("sys.sp_stored_procedures", ("@sp_name", procedureNamePattern), ("@sp_owner", schemaPattern), ("@sp_qualifier", catalog));

    /// <summary>
    /// A null procedure pattern becomes %, which matches every procedure.
    /// </summary>
    public IJdbcResultSet GetProcedureColumns(string? catalog, string? schemaPattern, string? procedureNamePattern, string? columnNamePattern) =>
        Filtered(connection.ExecuteProcedure("sys.sp_sproc_columns", ("@procedure_name", procedureNamePattern ?? "%"), ("@procedure_owner", schemaPattern),
            ("@procedure_qualifier", catalog), ("@column_name", columnNamePattern)));

    /// <summary>
    /// Functions are answered with the procedure listing, using the same arguments.
    /// </summary>
    public IJdbcResultSet GetFunctions(string? catalog, string? schemaPattern, string? functionNamePattern) =>
        GetProcedures(catalog, schemaPattern, functionNamePattern);

    public IJdbcResultSet GetFunctionColumns(string? catalog, string? schemaPattern, string? functionNamePattern, string? columnNamePattern) =>
        GetProcedureColumns(catalog, schemaPattern, functionNamePattern, columnNamePattern);

    public IJdbcResultSet GetPseudoColumns(string? catalog, string? schemaPattern, string? tableNamePattern, string? columnNamePattern) =>
        Empty("TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "COLUMN_NAME", "DATA_TYPE", "COLUMN_SIZE", "DECIMAL_DIGITS", "NUM_PREC_RADIX",
            "COLUMN_USAGE", "REMARKS", "CHAR_OCTET_LENGTH", "IS_NULLABLE");

    public IJdbcResultSet GetUDTs(string? catalog, string? schemaPattern, string? typeNamePattern, int[]? types) =>
        Empty("TYPE_CAT", "TYPE_SCHEM", "TYPE_NAME", "CLASS_NAME", "DATA_TYPE", "REMARKS", "BASE_TYPE");

    public IJdbcResultSet GetAttributes(string? catalog, string? schemaPattern, string? typeNamePattern, string? attributeNamePattern) =>
        Empty("TYPE_CAT", "TYPE_SCHEM", "TYPE_NAME", "ATTR_NAME", "DATA_TYPE", "ATTR_TYPE_NAME", "ATTR_SIZE", "DECIMAL_DIGITS", "NUM_PREC_RADIX",
            "NULLABLE", "REMARKS", "ATTR_DEF", "SQL_DATA_TYPE", "SQL_DATETIME_SUB", "CHAR_OCTET_LENGTH", "ORDINAL_POSITION", "IS_NULLABLE",
            "SCOPE_CATALOG", "SCOPE_SCHEMA", "SCOPE_TABLE", "SOURCE_DATA_TYPE");

    public IJdbcResultSet GetSuperTables(string? catalog, string? schemaPattern, string? tableNamePattern) =>
        Empty("TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "SUPERTABLE_NAME");

    public IJdbcResultSet GetSuperTypes(string? catalog, string? schemaPattern, string? typeNamePattern) =>
        Empty("TYPE_CAT", "TYPE_SCHEM", "TYPE_NAME", "SUPERTYPE_CAT", "SUPERTYPE_SCHEM", "SUPERTYPE_NAME");

    /// <summary>
    /// A missing or non-numeric part gives 0. For example, a version of 12 gives major 12 and minor
    /// 0, because there is no second part.
    /// </summary>
    private int VersionPart(int index) =>
        serverVersion.Split('.') is var parts && parts.Length > index && int.TryParse(parts[index], out var value) ? value : 0;

    private object? Scalar(string sql)
    {
        // The command object is disposed at the end of the method, after its single value has been
        // read.
        using var resultSet = connection.CreateCommand(sql, 0);
        return resultSet.ExecuteScalar();
    }

    private static SqlServerResultSet Filtered(SqlServerResultSet resultSet)
    {
        // Every column named DATA_TYPE gets the filter. The result set is changed in place and the
        // same object is returned.
        foreach (var column in resultSet.Columns.Where(column => column.ColumnName == "DATA_TYPE"))
        {
            column.AddFilter(DataTypeColumnValueFilter.Instance);
        }

        return resultSet;
    }

    /// <summary>
    /// A result with the given columns and no rows.
    /// </summary>
    private SqlServerResultSet Empty(params string[] columns) =>
        connection.ExecuteQuery("SELECT TOP (0) " + string.Join(", ", columns.Select(column => "CAST(NULL AS sysname) AS " + column)));
}

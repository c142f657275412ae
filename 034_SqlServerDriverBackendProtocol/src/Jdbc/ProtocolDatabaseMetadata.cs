/*
 * Exposes a JDBC database-metadata object through an RdDatabaseMetadata model. The constructor
 * stores its dependencies, then builds the model and attaches one handler per metadata call. Each
 * result-set handler unpacks the request fields and calls the matching JDBC method. It then rents
 * a pooled wrapper for the returned result set and sends back that wrapper's initial state, so the
 * pool keeps the cursor between requests. The user name, URL and maximum connections are returned
 * directly as plain values. Server version and major and minor database versions are read once, at
 * construction, and the implicit conversion hands out the model built then.
 */
using SqlServerDriver.Backend.Protocol.Utils;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Pooling.ResultSets;

namespace SqlServerDriver.Backend.Protocol.Jdbc;

internal class ProtocolDatabaseMetadata
{
    /// <summary>
    /// The source of every value and result set the handlers return. Each call is made when a
    /// request arrives, except the three version reads done while the model is built.
    /// </summary>
    private readonly IJdbcDatabaseMetadata _databaseMetadata;
    /// <summary>
    /// Wraps each JDBC result set a handler obtains; the rented object's initial state, not the raw
    /// result set, is what the caller receives.
    /// </summary>
    private readonly IResultSetPool _resultSetPool;
    /// <summary>
    /// Given to every SetWithHandler registration. The version reads made while building the model
    /// run outside any handler and are not passed through it.
    /// </summary>
    private readonly IExceptionConverter _exceptionConverter;

    /// <summary>
    /// Null only until Subscribe runs. The constructor always calls Subscribe, so every constructed
    /// instance has it set, which the null-forgiving operator in the conversion relies on.
    /// </summary>
    private RdDatabaseMetadata? _rdDatabaseMetadata;

    public ProtocolDatabaseMetadata(
        IJdbcDatabaseMetadata databaseMetadata,
        IResultSetPool resultSetPool,
        IExceptionConverter exceptionConverter)
    {
        _databaseMetadata = databaseMetadata;
        _resultSetPool = resultSetPool;
        _exceptionConverter = exceptionConverter;

        // Must follow the assignments above: the version reads use _databaseMetadata at once, and
        // the handlers read all three fields when they later run.
        Subscribe();
    }

    /// <summary>
    /// Factory signature taking only the metadata object; the pool and converter are not among its
    /// parameters.
    /// </summary>
    public delegate ProtocolDatabaseMetadata Factory(
        IJdbcDatabaseMetadata databaseMetadata
        );

    /// <summary>
    /// Returns the model created in the constructor rather than a new one, so repeated conversions
    /// of one instance yield the same RdDatabaseMetadata.
    /// </summary>
    public static implicit operator RdDatabaseMetadata(ProtocolDatabaseMetadata d)
    {
        return d._rdDatabaseMetadata!;
    }

    /// <summary>
    /// Builds the model and attaches every handler. It runs once per instance from the constructor,
    /// so all handlers share this instance's JDBC object, pool and converter.
    /// </summary>
    private void Subscribe()
    {
        // The three version values are fetched now and stored in the model, so later reads reflect
        // the server at construction time. An exception from any of these calls escapes the
        // constructor rather than reaching the converter.
        _rdDatabaseMetadata = new RdDatabaseMetadata(
            _databaseMetadata.GetServerVersion(),
            _databaseMetadata.GetDatabaseMajorVersion(),
            _databaseMetadata.GetDatabaseMinorVersion()
        );

        // Calls without arguments discard the request parameter and just forward to JDBC.
        _rdDatabaseMetadata.GetCatalogs.SetWithHandler(
            _ =>
            {
                var jdbcResultSet = _databaseMetadata.GetCatalogs();
                // Rent wraps the live JDBC result set in a pooled object, and CreateInitialState
                // produces what goes back to the caller. The same Rent-then-CreateInitialState
                // pair ends every result-set handler below.
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetColumnPrivileges.SetWithHandler(
            request =>
            {
                // Positional deconstruction follows the order of the request type's Deconstruct.
                // If that order changed, values could reach the wrong JDBC parameters without a
                // compile error.
                var (catalog, schema, table, columnPattern) = request;
                var jdbcResultSet = _databaseMetadata.GetColumnPrivileges(catalog, schema, table, columnPattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetTables.SetWithHandler(
            request =>
            {
                // Same positional rule; here the fourth element is the table-type filter, passed
                // unchanged to GetTables.
                var (catalog, schemaPattern, tablePattern, types) = request;
                var jdbcResultSet = _databaseMetadata.GetTables(catalog, schemaPattern, tablePattern, types);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetColumns.SetWithHandler(
            request =>
            {
                var (catalog, schemaPattern, tablePattern, columnPattern) = request;
                var jdbcResultSet = _databaseMetadata.GetColumns(catalog, schemaPattern, tablePattern, columnPattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetFunctions.SetWithHandler(
            request =>
            {
                // From here on, handlers read request properties by name instead of
                // deconstructing, so only the JDBC call fixes the argument order.
                var catalog = request.Catalog;
                var schemaPattern = request.SchemaPattern;
                var functionNamePattern = request.FunctionNamePattern;
                var jdbcResultSet = _databaseMetadata.GetFunctions(catalog, schemaPattern, functionNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetIndexInfo.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var table = request.Table;
                var unique = request.Unique;
                var approximate = request.Approximate;
                // The unique and approximate flags are forwarded as received; no checks or
                // defaults are applied here.
                var jdbcResultSet = _databaseMetadata.GetIndexInfo(catalog, schema, table, unique, approximate);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetFunctionColumns.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaPattern = request.SchemaPattern;
                var functionPattern = request.FunctionPattern;
                var columnPattern = request.ColumnPattern;
                var jdbcResultSet = _databaseMetadata.GetFunctionColumns(catalog, schemaPattern, functionPattern, columnPattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetPrimaryKeys.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var table = request.Table;
                var jdbcResultSet = _databaseMetadata.GetPrimaryKeys(catalog, schema, table);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetVersionColumns.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var table = request.Table;
                var jdbcResultSet = _databaseMetadata.GetVersionColumns(catalog, schema, table);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetClientInfoProperties.SetWithHandler(
            _ =>
            {
                var jdbcResultSet = _databaseMetadata.GetClientInfoProperties();
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetBestRowIdentifier.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var table = request.Table;
                var scope = request.Scope;
                var nullable = request.Nullable;
                // Scope and nullable are passed through without any range check in this handler.
                var jdbcResultSet = _databaseMetadata.GetBestRowIdentifier(catalog, schema, table, scope, nullable);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetProcedures.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var procedureNamePattern = request.ProcedureNamePattern;
                var jdbcResultSet = _databaseMetadata.GetProcedures(catalog, schema, procedureNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetProcedureColumns.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaPattern = request.SchemaPattern;
                var procedureNamePattern = request.ProcedureNamePattern;
                var columnNamePattern = request.ColumnNamePattern;
                var jdbcResultSet = _databaseMetadata.GetProcedureColumns(catalog, schemaPattern, procedureNamePattern, columnNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetPseudoColumns.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var tableNamePattern = request.TableNamePattern;
                var columnNamePattern = request.ColumnNamePattern;
                var jdbcResultSet = _databaseMetadata.GetPseudoColumns(catalog, schema, tableNamePattern, columnNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetTableTypes.SetWithHandler(
            _ =>
            {
                var jdbcResultSet = _databaseMetadata.GetTableTypes();
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetTablePrivileges.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaNamePattern = request.SchemaNamePattern;
                var tableNamePattern = request.TableNamePattern;
                var jdbcResultSet = _databaseMetadata.GetTablePrivileges(catalog, schemaNamePattern, tableNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetTypeInfo.SetWithHandler(
            _ =>
            {
                var jdbcResultSet = _databaseMetadata.GetTypeInfo();
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        // Scalar result: the user name goes back as is, with nothing rented from the pool, but the
        // registration still takes the converter like the others.
        _rdDatabaseMetadata.GetUsername.SetWithHandler(
            _ => _databaseMetadata.GetUserName(),
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetUDTs.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaPattern = request.SchemaPattern;
                var typeNamePattern = request.TypeNamePattern;
                var types = request.Types;
                var jdbcResultSet = _databaseMetadata.GetUDTs(catalog, schemaPattern, typeNamePattern, types);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetAttributes.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaPattern = request.SchemaPattern;
                var typeNamePattern = request.TypeNamePattern;
                var attributeNamePattern = request.AttributeNamePattern;
                var jdbcResultSet = _databaseMetadata.GetAttributes(catalog, schemaPattern, typeNamePattern, attributeNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetSuperTables.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaPattern = request.SchemaPattern;
                var tableNamePattern = request.TableNamePattern;
                var jdbcResultSet = _databaseMetadata.GetSuperTables(catalog, schemaPattern, tableNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetSuperTypes.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaPattern = request.SchemaPattern;
                var typeNamePattern = request.TypeNamePattern;
                var jdbcResultSet = _databaseMetadata.GetSuperTypes(catalog, schemaPattern, typeNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetCrossReference.SetWithHandler(
            request =>
            {
                var parentCatalog = request.ParentCatalog;
                var parentSchema = request.ParentSchema;
                var parentTable = request.ParentTable;
                var foreignCatalog = request.ForeignCatalog;
                var foreignSchema = request.ForeignSchema;
                var foreignTable = request.ForeignTable;
                // Six arguments, the parent catalog, schema and table first and the foreign ones
                // second, in the order the JDBC call takes them.
                var jdbcResultSet = _databaseMetadata.GetCrossReference(parentCatalog, parentSchema, parentTable, foreignCatalog, foreignSchema, foreignTable);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetImportedKeys.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var table = request.Table;
                var jdbcResultSet = _databaseMetadata.GetImportedKeys(catalog, schema, table);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetExportedKeys.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schema = request.Schema;
                var table = request.Table;
                var jdbcResultSet = _databaseMetadata.GetExportedKeys(catalog, schema, table);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        // Like the user name, the URL is returned directly rather than as a pooled result set.
        _rdDatabaseMetadata.GetUrl.SetWithHandler(
            _ => _databaseMetadata.GetUrl(),
            _exceptionConverter
        );

        _rdDatabaseMetadata.GetSchemas.SetWithHandler(
            request =>
            {
                var catalog = request.Catalog;
                var schemaNamePattern = request.SchemaNamePattern;
                var jdbcResultSet = _databaseMetadata.GetSchemas(catalog, schemaNamePattern);
                return _resultSetPool.Rent(jdbcResultSet).CreateInitialState();
            },
            _exceptionConverter
        );

        // Last registration; the maximum connection count is also returned directly, so no pool
        // entry is created for it.
        _rdDatabaseMetadata.GetMaxConnections.SetWithHandler(
            _ => _databaseMetadata.GetMaxConnections(),
            _exceptionConverter
        );
    }
}

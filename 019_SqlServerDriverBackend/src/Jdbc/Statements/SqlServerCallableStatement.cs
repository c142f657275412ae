using System.Text.RegularExpressions;
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;

namespace SqlServerDriver.Backend.Jdbc.Statements;

/// <summary>
/// A call of a procedure in the escape form "{call name(?, ...)}" or "{? = call name(...)}"; it runs
/// as EXEC, with the return value as the first out parameter.
/// </summary>
internal class SqlServerCallableStatement : SqlServerPreparedStatement, IJdbcCallableStatement
{
    private static readonly Regex CallEscape = new(@"^\s*\{\s*(?<result>\?\s*=\s*)?call\s+(?<name>[^\s(}]+)\s*(\((?<args>.*)\))?\s*\}\s*$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);

    public SqlServerCallableStatement(SqlServerConnection connection, string sql, JdbcResultSetType type, JdbcResultSetConcurrency concurrency,
        JdbcResultSetHoldability holdability, int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout)
        : base(connection, sql, type, concurrency, holdability, maxFieldSize, maxRows, fetchSize, fetchDirection, queryTimeout)
    {
    }

    protected override string TranslateSql(string sql)
    {
        var match = CallEscape.Match(sql);
        if (!match.Success)
        {
            return sql;
        }

        var result = match.Groups["result"].Success ? "? = " : string.Empty;
        return "EXEC " + result + match.Groups["name"].Value + " " + match.Groups["args"].Value;
    }

    /// <summary>
    /// The out values are known once every result is read, so the rest of the results are kept in
    /// memory first.
    /// </summary>
    public List<RdGetValueResponse> GetParameterOutValues()
    {
        Results?.Reader.Drain();

        return Parameters
            .Where(parameter => parameter.IsOut)
            .Select(parameter => new RdGetValueResponse(parameter.Index, parameter.SqlType, parameter.OutValue.ToRdValue()))
            .ToList();
    }
}

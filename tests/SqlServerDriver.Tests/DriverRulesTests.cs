/*
 * Exercises the SQL Server driver's small rules one at a time: rewriting data sources, merging and
 * validating connection strings, and mapping server errors. It also covers turning ? placeholders
 * into numbered parameters, reading ODBC type codes as JDBC codes, and building a property map.
 * Each test calls the helper directly with literal input.
 */
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Models;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Enums;
using SqlServerDriver.Backend.Exceptions;
using SqlServerDriver.Backend.Jdbc.Driver.Utils;
using SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns.Filters;
using SqlServerDriver.Backend.Jdbc.Statements;
using SqlServerDriver.Backend.Protocol.Translators;
using Xunit;

namespace SqlServerDriver.Tests;

public class DriverRulesTests
{
    [Theory]
    [InlineData("(local),1433", "127.0.0.1,1433")]
    [InlineData("localhost,1433\\SQL", "127.0.0.1\\SQL,1433")]
    [InlineData("tcp:.\\SQL,1433", "tcp:127.0.0.1\\SQL,1433")]
    [InlineData("127.0.0.1\\SQL", "localhost\\SQL")]
    [InlineData("tcp:127.0.0.1", "tcp:localhost")]
    [InlineData("localhost", "localhost")]
    [InlineData("127.0.0.1,1433", "127.0.0.1,1433")]
    [InlineData("np:\\\\.\\pipe\\sql\\query", "np:\\\\.\\pipe\\sql\\query")]
    [InlineData("db.example,x", "db.example,x")]
    public void DataSource_LocalNamesAreRewrittenToMatchThePort(string dataSource, string expected)
    {
        Assert.Equal(expected, DataSourceTransformer.Transform(dataSource));
    }

    [Fact]
    public void ConnectionString_ForcesItsSettings_ButTheUrlDecidesEncryption()
    {
        // Merge lets the dictionary's Server replace the one in the string, and Validate rewrites
        // it as above. Pooling and MultipleActiveResultSets end up false even though the string
        // sets them true. Without Encrypt the builder is Optional and with Encrypt=true it is
        // Mandatory. An unknown key comes back as an ArgumentException in the result's first item
        // instead of being thrown.
        var (error, builder) = ConnectionStringUtils.Validate(ConnectionStringUtils.Merge("Server=.;Pooling=true;MultipleActiveResultSets=true",
            new Dictionary<string, string> { ["Server"] = "(local),1" }));

        Assert.Null(error);
        Assert.Equal("127.0.0.1,1", builder!.DataSource);
        Assert.False(builder.Pooling);
        Assert.False(builder.MultipleActiveResultSets);
        Assert.Equal(SqlConnectionEncryptOption.Optional, builder.Encrypt);
        Assert.Equal(SqlConnectionEncryptOption.Mandatory, ConnectionStringUtils.Validate("Server=.;Encrypt=true").Item2!.Encrypt);
        Assert.IsType<ArgumentException>(ConnectionStringUtils.Validate("Server=.;Bogus=1").Item1);
    }

    [Fact]
    public void ExceptionPreparer_MapsServerErrors_AndLeavesOthers()
    {
        // Port 1 with a 3 second timeout and no pooling: the test expects Open to fail quickly
        // with a real SqlException.
        using var connection = new SqlConnection("Data Source=127.0.0.1,1;Connect Timeout=3;Encrypt=false;Pooling=false");
        var sqlException = Assert.Throws<SqlException>(() => connection.Open());
        var preparer = new SqlServerExceptionPreparer();
        var converter = new ExceptionConverter(preparer);

        var dbms = preparer.Prepare(sqlException)!;
        Assert.Equal(sqlException.Number, dbms.ErrorNumber);
        // StateCode is S followed by the state padded to four digits, so state 1 gives S0001.
        Assert.Equal($"S{sqlException.State:0000}", dbms.StateCode);
        Assert.Null(preparer.Prepare(new InvalidOperationException()));
        Assert.Same(dbms, converter.AsDbmsException(dbms));
        Assert.Null(converter.AsDbmsException(new InvalidOperationException()));
    }

    [Fact]
    public void Placeholders_OutsideQuotesBracketsAndComments_BecomeParameters()
    {
        // Only the first and the last ? are outside quotes, brackets, double quotes and comments,
        // so count is 2 and they become @P1 and @P2 in order.
        var sql = SqlPlaceholders.Replace("SELECT ?, '?', [a?], \"b?\" -- ?\n/* ? */ FROM t WHERE x = ?", out var count);

        Assert.Equal(2, count);
        Assert.Equal("SELECT @P1, '?', [a?], \"b?\" -- ?\n/* ? */ FROM t WHERE x = @P2", sql);
    }

    [Fact]
    public void DataTypeFilter_ReadsOdbcCodesAsJdbcCodes_KeepingTheValueType()
    {
        var filter = DataTypeColumnValueFilter.Instance;

        // The result keeps the input's numeric type, short in and short out, and values that are
        // not numbers pass through unchanged.
        Assert.Equal((short)JdbcSqlType.NChar, filter.Convert((short)OdbcType.WCHAR));
        Assert.Equal((int)JdbcSqlType.LongNVarChar, filter.Convert((int)OdbcType.WLONGVARCHAR));
        Assert.Equal((int)JdbcSqlType.Char, filter.Convert((int)OdbcType.GUID));
        Assert.Equal(4, filter.Convert(4));
        Assert.Equal("text", filter.Convert("text"));
    }

    [Fact]
    public void ConnectionProperties_WithoutKeyAreDropped()
    {
        // A property with a null key is dropped, and a null list gives an empty map rather than an
        // exception.
        var map = new List<RdConnectionProperty> { new(null, "x"), new("User ID", "sa") }.ToMap();

        Assert.Equal(new Dictionary<string, string> { ["User ID"] = "sa" }, map);
        Assert.Empty(((List<RdConnectionProperty>)null).ToMap());
    }
}

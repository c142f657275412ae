/*
 * Describes the Data Source property, which names the server; it is marked Required, defaults to
 * empty and has four synonyms. ConnectionStringUtils.Validate rewrites its value through
 * DataSourceTransformer.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class DataSource : IDriverProperty
{
    public string Name => "Data Source";

    public string DefaultValue => string.Empty;

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "Server", "Address", "Addr", "Network Address" };
    
    public bool Required => true;

    public string Description => "The name or network address of the instance of SQL Server to which to connect";
}

using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

/// <summary>
/// The password of the login; the driver never reports the value it is given.
/// </summary>
internal class Password : IDriverProperty
{
    public string Name => "Password";

    public string DefaultValue => string.Empty;

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "PWD" };

    public bool Required => false;

    public string Description => "The password for the SQL Server account logging on";
}

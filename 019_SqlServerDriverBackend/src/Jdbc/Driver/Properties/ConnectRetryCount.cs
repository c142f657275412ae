/*
 * Describes the optional Connect Retry Count property, the number of reconnection attempts, with a
 * default of one, free numeric input and the unspaced ConnectRetryCount spelling as its synonym.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class ConnectRetryCount : IDriverProperty
{
    public string Name => "Connect Retry Count";

    public string DefaultValue => "1";

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "ConnectRetryCount" };
    
    public bool Required => false;

    public string Description =>
        "Controls the number of reconnection attempts after the client identifies an idle connection failure";
}

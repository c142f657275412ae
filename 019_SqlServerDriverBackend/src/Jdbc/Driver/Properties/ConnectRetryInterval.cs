/*
 * Describes the optional Connect Retry Interval property, the pause between reconnection attempts,
 * defaulting to 10 as text, with free numeric input and the unspaced spelling as its synonym.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class ConnectRetryInterval : IDriverProperty
{
    public string Name => "Connect Retry Interval";

    public string DefaultValue => "10";

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "ConnectRetryInterval" };
    
    public bool Required => false;

    public string Description => "Specifies the time between each connection retry attempt (ConnectRetryCount)";
}

/*
 * Describes the optional Connect Timeout property, the seconds to wait for a connection,
 * defaulting to 15. It has no fixed choices and answers to Connection Timeout and Timeout as
 * synonyms.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class ConnectTimeout : IDriverProperty
{
    public string Name => "Connect Timeout";

    public string DefaultValue => "15";

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "Connection Timeout", "Timeout" };
    
    public bool Required => false;

    public string Description =>
        "The length of time (in seconds) to wait for a connection to the server before terminating the attempt and generating an error";
}

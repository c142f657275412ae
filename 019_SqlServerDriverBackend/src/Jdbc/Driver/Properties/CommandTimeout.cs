/*
 * Describes the optional Command Timeout property, a number of seconds kept as text with a default
 * of 30. Choices is empty because the value is a free number, not a pick from a list.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class CommandTimeout : IDriverProperty
{
    public string Name => "Command Timeout";

    public string DefaultValue => "30";

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new string[]  {};
    
    public bool Required => false;

    public string Description => "The wait time (in seconds) before terminating the attempt to execute a command and generating an error";
}

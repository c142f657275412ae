/*
 * Describes the optional AttachDBFilename property: a free-text file path with an empty default
 * and no fixed choices, listed under two synonyms that name the same setting.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class AttachDbFilename : IDriverProperty
{
    public string Name => "AttachDBFilename";

    public string DefaultValue => string.Empty;

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "Extended Properties", "Initial File Name" };
    
    public bool Required => false;

    public string Description =>
        "The name of the primary database file, including the full path name of an attachable database";
}

/*
 * Describes the optional Application Name property as free text with no fixed choices and an empty
 * default, with App listed as its shorter synonym.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class ApplicationName : IDriverProperty
{
    public string Name => "Application Name";

    public string DefaultValue => string.Empty;

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "App" };
    
    public bool Required => false;

    public string Description => "The name of the application";
}

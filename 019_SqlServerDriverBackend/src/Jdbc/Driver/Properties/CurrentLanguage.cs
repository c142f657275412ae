/*
 * Describes the optional Current Language property for the language of server messages: free text
 * with an empty default, no fixed choices and Language as its synonym.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class CurrentLanguage : IDriverProperty
{
    public string Name => "Current Language";

    public string DefaultValue => string.Empty;

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new[] { "Language" };
    
    public bool Required => false;

    public string Description => "Sets the language used for database server warning or error messages";
}

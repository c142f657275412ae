/*
 * Describes the optional Column Encryption Setting property as a switch between Enabled and
 * Disabled, defaulting to Disabled, with no synonyms and no requirement to set it.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class ColumnEncryptionSetting : IDriverProperty
{
    public string Name => "Column Encryption Setting";

    public string DefaultValue => "Disabled";
    
    public IEnumerable<string> Choices => new[] { "Enabled", "Disabled" };

    public IEnumerable<string> Synonyms => new string[]  {};
    
    public bool Required => false;

    public string Description => "Enables or disables Always Encrypted functionality for the connection";
}

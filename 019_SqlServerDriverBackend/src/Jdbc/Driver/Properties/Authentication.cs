/*
 * Describes the optional Authentication property with three allowed methods and no synonyms. Its
 * default is an empty string, which is not among the Choices, so no method is preset.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class Authentication : IDriverProperty
{
    public string Name => "Authentication";

    public string DefaultValue => string.Empty;
    
    public IEnumerable<string> Choices => new[] { "Active Directory Integrated", "Active Directory Password", "Sql Password" };

    public IEnumerable<string> Synonyms => new string[]  {};
    
    public bool Required => false;

    public string Description => "The authentication method used for Connecting to SQL Database By Using Azure Active Directory Authentication";
}

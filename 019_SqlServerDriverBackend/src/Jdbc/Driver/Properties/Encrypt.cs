/*
 * Describes the optional Encrypt property with a default of true and four accepted spellings.
 * ConnectionStringUtils.Validate prepends Encrypt=false, so the builder reports false unless the
 * URL or properties set Encrypt.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class Encrypt : IDriverProperty
{
    public string Name => "Encrypt";

    public string DefaultValue => "true";

    public IEnumerable<string> Choices => new[]{ "true", "false", "yes", "no" };
    
    public IEnumerable<string> Synonyms => new string[] { };
    
    public bool Required => false;

    public string Description =>
        "When true, SQL Server uses SSL encryption for all data sent between the client and server if the server has a certificate installed";
}

/*
 * Describes the optional Attestation Protocol property, limited to three choices with NotSpecified
 * as the default, and with no synonyms; the default is itself one of the choices.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class AttestationProtocol : IDriverProperty
{
    public string Name => "Attestation Protocol";

    public string DefaultValue => "NotSpecified";
    
    public IEnumerable<string> Choices => new[] { "NotSpecified", "AAS", "HGS" };

    public IEnumerable<string> Synonyms => new string[]  {};
    
    public bool Required => false;

    public string Description => "Specifies an attestation protocol";
}

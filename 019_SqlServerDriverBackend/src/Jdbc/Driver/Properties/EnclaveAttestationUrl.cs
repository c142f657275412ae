/*
 * Describes the optional Enclave Attestation Url property: free text with an empty default, and
 * neither fixed choices nor synonyms, so only its exact Name refers to it.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class EnclaveAttestationUrl : IDriverProperty
{
    public string Name => "Enclave Attestation Url";

    public string DefaultValue => string.Empty;

    public IEnumerable<string> Choices => new string[] { };

    public IEnumerable<string> Synonyms => new string[] { };
    
    public bool Required => false;

    public string Description => "Url of enclave attestation";
}

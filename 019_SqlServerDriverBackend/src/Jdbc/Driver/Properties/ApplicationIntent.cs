/*
 * Describes the optional ApplicationIntent connection property: two allowed values, ReadWrite by
 * default, and a spaced synonym. GetPropertyInfo reads its current value from the validated
 * builder under Name.
 */
using System.Collections.Generic;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties;

internal class ApplicationIntent : IDriverProperty
{
    public string Name => "ApplicationIntent";

    public string DefaultValue => "ReadWrite";

    public IEnumerable<string> Choices => new[] { "ReadOnly", "ReadWrite" };

    public IEnumerable<string> Synonyms => new[] { "Application Intent" };
    
    public bool Required => false;

    public string Description => "Declares the application workload type when connecting to a server";
}

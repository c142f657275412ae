/*
 * Declares the shape of one connection property that a driver reports; IJdbcDriver.GetPropertyInfo
 * returns each such property paired with a string.
 */
using System.Collections.Generic;

namespace JdbcDriver.Backend.Contracts.Interfaces
{
    /// <summary>
    /// <p>A connection property the driver knows.</p>
    /// </summary>
    public interface IDriverProperty
    {
        string Name { get; }
        string DefaultValue { get; }
        IEnumerable<string> Choices { get; }
        IEnumerable<string> Synonyms { get; }
        bool Required { get; }
        string Description { get; }
    }
}

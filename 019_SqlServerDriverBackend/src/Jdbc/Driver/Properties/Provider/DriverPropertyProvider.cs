/*
 * Holds the driver properties it is given, sorted once by name, and hands out that same list.
 */
using System.Collections.Generic;
using System.Linq;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver.Properties.Provider;

/// <summary>
/// Every property the container knows, by name.
/// </summary>
internal class DriverPropertyProvider : IDriverPropertyProvider
{
    private readonly IReadOnlyList<IDriverProperty> _properties;

    public DriverPropertyProvider(IEnumerable<IDriverProperty> properties)
    {
        // Sorting ignores case and happens only here. Duplicate names are kept in their original
        // relative order, because OrderBy is stable.
        _properties = properties.OrderBy(property => property.Name, StringComparer.OrdinalIgnoreCase).ToList();
    }

    public IEnumerable<IDriverProperty> GetAll() => _properties;
}

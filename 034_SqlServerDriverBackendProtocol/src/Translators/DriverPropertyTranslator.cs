/*
 * Builds the wire description of a driver property. It sends the current value as text, sends a
 * null value as an empty string, and copies the choices into an array.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Translators;

internal static class DriverPropertyTranslator
{
    public static RdDriverPropertyInfo ToResponse(
        this IDriverProperty property, object? value
    ) => new(property.Name, property.Description, property.Required, (value?.ToString()) ?? string.Empty, property.Choices.ToArray());
}

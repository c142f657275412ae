/*
 * Immutable record that pairs a counter's category and name with a numeric value.
 */
namespace DPA.Monitoring.Services;

public record Counter(string Category, string Name, double Value);

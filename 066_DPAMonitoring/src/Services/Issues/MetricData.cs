/*
 * Holds an optional event count and an optional duration for an issue.
 */
namespace DPA.Monitoring.Services.Issues;

public record struct MetricData(long? Count, TimeSpan? Timespan);

/*
 * Abstract base record from which feed search continuation tokens derive.
 */
namespace JetBrains.Rider.PMC.Plugin.NuGet;

public abstract record ContinuationToken;

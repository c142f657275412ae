/*
 * Immutable record holding a single TimeSpan, RetryAfter, with no behavior of its own.
 */
using System;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

public record RefreshToken(TimeSpan RetryAfter);

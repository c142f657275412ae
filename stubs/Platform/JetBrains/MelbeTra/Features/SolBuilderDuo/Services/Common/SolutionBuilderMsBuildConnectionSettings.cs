// Stand-in for the vendor platform's SolutionBuilderMsBuildConnectionSettings: the timeout of the
// connection to the solution builder's MSBuild worker: 45 seconds unless configured, and at least 5
// and at most 10 minutes.
using System;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services.Common
{
  public static class SolutionBuilderMsBuildConnectionSettings
  {
    public const int DefaultConnectionTimeoutMs = 45_000;
    private const int MinConnectionTimeoutMs = 5_000;
    private const int MaxConnectionTimeoutMs = 600_000;

    public static int ResolveConnectionTimeoutMs(int? configured) => NormalizeConnectionTimeoutMs(configured ?? DefaultConnectionTimeoutMs);

    public static int NormalizeConnectionTimeoutMs(int timeoutMs) => Math.Clamp(timeoutMs, MinConnectionTimeoutMs, MaxConnectionTimeoutMs);
  }
}

/*
 * IsRadler is read once, at type initialization, from the RIDER_IS_RADLER_MODE environment
 * variable. The extensions test command-line keys for unit and performance test modes.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Hosting;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Env
{
  public static class RiderBackendUtil
  {
    private const string RIDER_IS_RADLER_MODE_ENV_VARIABLE = "RIDER_IS_RADLER_MODE";

    /// <summary>
    /// A value that ToBool cannot turn into a boolean counts as false.
    /// </summary>
    public static readonly bool IsRadler = Environment.GetEnvironmentVariable(RIDER_IS_RADLER_MODE_ENV_VARIABLE).ToBool().GetValueOrDefault();

    public static bool IsUnitTestsMode([NotNull] this ICommandLine commandLine) => commandLine.IsKeyDefined("UnitTests");
    public static bool IsPerfTestsMode([NotNull] this ICommandLine commandLine) => commandLine.IsKeyDefined("PerfTests");
  }
}

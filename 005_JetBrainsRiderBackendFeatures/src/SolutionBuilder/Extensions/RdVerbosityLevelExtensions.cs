/*
 * Maps the protocol verbosity level to the logger verbosity level of the same name. The five
 * levels from Quiet through Diagnostic correspond one to one, and nothing is clamped.
 */
using System;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class RdVerbosityLevelExtensions
  {
    public static LoggerVerbosityLevel ToLoggerVerbosityLevel(this RdVerbosityLevel verbosityLevel)
    {
      switch (verbosityLevel)
      {
        case RdVerbosityLevel.Quiet:
          return LoggerVerbosityLevel.Quiet;
        case RdVerbosityLevel.Minimal:
          return LoggerVerbosityLevel.Minimal;
        case RdVerbosityLevel.Normal:
          return LoggerVerbosityLevel.Normal;
        case RdVerbosityLevel.Detailed:
          return LoggerVerbosityLevel.Detailed;
        case RdVerbosityLevel.Diagnostic:
          return LoggerVerbosityLevel.Diagnostic;
        default:
          // Values beyond these five throw ArgumentOutOfRangeException carrying the argument's
          // value.
          throw new ArgumentOutOfRangeException(nameof(verbosityLevel), verbosityLevel, null);
      }
    }
  }
}

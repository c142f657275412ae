/*
 * Converts a nullable GlobalJsonRollForwardPolicy into the protocol's SdkRollForwardType, mapping
 * each of the nine policies to the member with the same name.
 */
#nullable enable

using System;
using JetBrains.Application;
using JetBrains.Application.platforms.GlobalJson;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Extensions;

internal static class GlobalJsonRollForwardPolicyExtensions
{
  public static SdkRollForwardType? ToSdkRollForwardType(this GlobalJsonRollForwardPolicy? policy)
  {
    // Null maps to null, so a missing policy stays missing after conversion. Any value outside the
    // nine listed throws ArgumentOutOfRangeException, which carries the offending value.
    return policy switch
    {
      null => null,
      GlobalJsonRollForwardPolicy.Disable => SdkRollForwardType.Disable,
      GlobalJsonRollForwardPolicy.LatestMajor => SdkRollForwardType.LatestMajor,
      GlobalJsonRollForwardPolicy.LatestMinor => SdkRollForwardType.LatestMinor,
      GlobalJsonRollForwardPolicy.LatestFeature => SdkRollForwardType.LatestFeature,
      GlobalJsonRollForwardPolicy.LatestPatch => SdkRollForwardType.LatestPatch,
      GlobalJsonRollForwardPolicy.Major => SdkRollForwardType.Major,
      GlobalJsonRollForwardPolicy.Minor => SdkRollForwardType.Minor,
      GlobalJsonRollForwardPolicy.Feature => SdkRollForwardType.Feature,
      GlobalJsonRollForwardPolicy.Patch => SdkRollForwardType.Patch,
      _ => throw new ArgumentOutOfRangeException(nameof(policy), policy, message: null)
    };
  }
}

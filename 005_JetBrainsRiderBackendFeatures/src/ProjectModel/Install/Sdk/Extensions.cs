/*
 * Converts a nullable global.json roll-forward policy into the matching nullable Rider.Model enum
 * value, one case per policy member, so both enums must keep the same set of members.
 */
using System;
using JetBrains.Application.platforms.GlobalJson;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Install.Sdk
{
  public static class Extensions
  {
    public static RdRollForwardPolicy? ToRdModel(this GlobalJsonRollForwardPolicy? policy)
    {
      // An unset policy maps to null rather than throwing, so callers can pass an absent
      // global.json value straight through.
      if (!policy.HasValue) return null;
      switch (policy.Value)
      {
        case GlobalJsonRollForwardPolicy.LatestPatch:
          return RdRollForwardPolicy.LatestPatch;
        case GlobalJsonRollForwardPolicy.Disable:
          return RdRollForwardPolicy.Disable;
        case GlobalJsonRollForwardPolicy.Patch:
          return RdRollForwardPolicy.Patch;
        case GlobalJsonRollForwardPolicy.LatestMinor:
          return RdRollForwardPolicy.LatestMinor;
        case GlobalJsonRollForwardPolicy.LatestMajor:
          return RdRollForwardPolicy.LatestMajor;
        case GlobalJsonRollForwardPolicy.Minor:
          return RdRollForwardPolicy.Minor;
        case GlobalJsonRollForwardPolicy.Major:
          return RdRollForwardPolicy.Major;
        case GlobalJsonRollForwardPolicy.LatestFeature:
          return RdRollForwardPolicy.LatestFeature;
        case GlobalJsonRollForwardPolicy.Feature:
          return RdRollForwardPolicy.Feature;
        // A member of the source enum without a matching case here throws instead of being mapped
        // to some default.
        default:
          throw new ArgumentOutOfRangeException(nameof(policy), policy, null);
      }
    }
  }
}

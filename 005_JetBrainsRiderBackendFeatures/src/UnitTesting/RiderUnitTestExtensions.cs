/*
 * Converts unit test settings and statuses between the test framework's enums and the Rd protocol
 * enums used by Rider. Each pair of ToRd and FromRd methods maps values one to one. Nullable
 * framework values become the Rd None member, and FromRd turns None back into null. Status is the
 * one kind converted only toward Rd. Any value without a matching case throws, so a member added
 * to either enum needs a case in both directions.
 */
using System;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public static class RiderUnitTestExtensions
  {
    /// <summary>
    /// Status is first reduced with ToHighestStatus, and the if chain then matches that reduced
    /// value against nine known statuses using Equals.
    /// </summary>
    public static RdUnitTestStatus ToRd(this UnitTestStatus status)
    {
      var s = status.ToHighestStatus();
      
      if (s.Equals(UnitTestStatus.None)) return RdUnitTestStatus.None;
      if (s.Equals(UnitTestStatus.Unknown)) return RdUnitTestStatus.Unknown;
      if (s.Equals(UnitTestStatus.Inconclusive)) return RdUnitTestStatus.Inconclusive;
      if (s.Equals(UnitTestStatus.Ignored)) return RdUnitTestStatus.Ignored;
      if (s.Equals(UnitTestStatus.Success)) return RdUnitTestStatus.Success;
      if (s.Equals(UnitTestStatus.Failed)) return RdUnitTestStatus.Failed;
      if (s.Equals(UnitTestStatus.Aborted)) return RdUnitTestStatus.Aborted;
      if (s.Equals(UnitTestStatus.Pending)) return RdUnitTestStatus.Pending;
      if (s.Equals(UnitTestStatus.Running)) return RdUnitTestStatus.Running;
      
      // This is reached only when the reduced status matches none of the nine checks. The message
      // shows the status as passed in, not the reduced one.
      throw new InvalidOperationException($"UnitTestStatus({status}).ToRd()");
    }

    /// <summary>
    /// A null version maps to None, so callers can pass an unset target framework without a check.
    /// </summary>
    public static RdUnitTestTargetFramework ToRd(this PlatformVersion? platformVersion)
    {
      if (platformVersion == null)
        return RdUnitTestTargetFramework.None;
      
      // The switch runs on the nullable value itself. The constant cases match only when it holds
      // that version.
      switch (platformVersion)
      {
        case PlatformVersion.Net10:
          return RdUnitTestTargetFramework.Net10;
        case PlatformVersion.Net35:
          return RdUnitTestTargetFramework.Net35;
        case PlatformVersion.Net40:
          return RdUnitTestTargetFramework.Net40;
        case PlatformVersion.Net45:
          return RdUnitTestTargetFramework.Net45;
        case PlatformVersion.Net46:
          return RdUnitTestTargetFramework.Net46;
        case PlatformVersion.Net462:
          return RdUnitTestTargetFramework.Net462;
        case PlatformVersion.Net47:
          return RdUnitTestTargetFramework.Net47;
      }

      // Only the seven listed versions are supported. For example, any newer PlatformVersion
      // member ends here instead of mapping.
      throw new ArgumentOutOfRangeException(nameof(platformVersion), platformVersion, null);
    }
    
    /// <summary>
    /// This is the inverse of the target framework ToRd. None becomes null, so ToRd(FromRd(x))
    /// gives back x for every listed member.
    /// </summary>
    public static PlatformVersion? FromRd(this RdUnitTestTargetFramework targetFramework)
    {
      switch (targetFramework)
      {
        case RdUnitTestTargetFramework.None:
          return null;

        case RdUnitTestTargetFramework.Net10:
          return PlatformVersion.Net10;
        case RdUnitTestTargetFramework.Net35:
          return PlatformVersion.Net35;
        case RdUnitTestTargetFramework.Net40:
          return PlatformVersion.Net40;
        case RdUnitTestTargetFramework.Net45:
          return PlatformVersion.Net45;
        case RdUnitTestTargetFramework.Net46:
          return PlatformVersion.Net46;
        case RdUnitTestTargetFramework.Net462:
          return PlatformVersion.Net462;
        case RdUnitTestTargetFramework.Net47:
          return PlatformVersion.Net47;
        
        default:
          // An Rd value with no host counterpart throws instead of defaulting to null. Only None
          // means "no framework".
          throw new ArgumentOutOfRangeException(nameof(targetFramework), targetFramework, null);
      }
    }
    
    /// <summary>
    /// Maps the four build policies one to one. Any other value, such as an undefined cast integer,
    /// falls through to the throw below.
    /// </summary>
    public static RdUnitTestBuildPolicy ToRd(this BuildPolicy buildPolicy)
    {
      switch (buildPolicy)
      {
        case BuildPolicy.ASK:
          return RdUnitTestBuildPolicy.AskPolicy;
        case BuildPolicy.ALWAYS:
          return RdUnitTestBuildPolicy.AlwaysBuild;
        case BuildPolicy.NEVER:
          return RdUnitTestBuildPolicy.NeverBuild;
        case BuildPolicy.CUSTOM:
          return RdUnitTestBuildPolicy.Custom;
      }

      throw new ArgumentOutOfRangeException(nameof(buildPolicy), buildPolicy, null);
    }

    /// <summary>
    /// This is the inverse of the build policy ToRd. Round-tripping any of the four policies
    /// returns the same value.
    /// </summary>
    public static BuildPolicy FromRd(this RdUnitTestBuildPolicy buildPolicy)
    {
      switch (buildPolicy)
      {
        case RdUnitTestBuildPolicy.AskPolicy:
          return BuildPolicy.ASK;
        case RdUnitTestBuildPolicy.AlwaysBuild:
          return BuildPolicy.ALWAYS;
        case RdUnitTestBuildPolicy.NeverBuild:
          return BuildPolicy.NEVER;
        case RdUnitTestBuildPolicy.Custom:
          return BuildPolicy.CUSTOM;
      }

      throw new ArgumentOutOfRangeException(nameof(buildPolicy), buildPolicy, null);
    }
    
    /// <summary>
    /// A null platform type becomes None. The five architectures map by name, with lowercase x86
    /// and x64 becoming X86 and X64.
    /// </summary>
    public static RdUnitTestPlatformType ToRd(this PlatformType? platformType)
    {
      if (platformType == null)
        return RdUnitTestPlatformType.None;
      
      switch (platformType)
      {
        case PlatformType.x86:
          return RdUnitTestPlatformType.X86;
        case PlatformType.x64:
          return RdUnitTestPlatformType.X64;
        case PlatformType.MSIL:
          return RdUnitTestPlatformType.MSIL;
        case PlatformType.Arm:
          return RdUnitTestPlatformType.Arm;
        case PlatformType.Arm64:
          return RdUnitTestPlatformType.Arm64;
      }

      throw new ArgumentOutOfRangeException(nameof(platformType), platformType, null);
    }

    /// <summary>
    /// RdUnitTestPlatformType.None maps to null, which mirrors the null check in the ToRd overload
    /// above.
    /// </summary>
    public static PlatformType? FromRd(this RdUnitTestPlatformType platformType)
    {
      switch (platformType)
      {
        case RdUnitTestPlatformType.None:
          return null;
        case RdUnitTestPlatformType.X86:
          return PlatformType.x86;
        case RdUnitTestPlatformType.X64:
          return PlatformType.x64;
        case RdUnitTestPlatformType.MSIL:
          return PlatformType.MSIL;
        case RdUnitTestPlatformType.Arm:
          return PlatformType.Arm;
        case RdUnitTestPlatformType.Arm64:
          return PlatformType.Arm64;
      }

      throw new ArgumentOutOfRangeException(nameof(platformType), platformType, null);
    }
    
    /// <summary>
    /// A null preference becomes None. Only the Microsoft CLR and Mono preferences have Rd
    /// counterparts.
    /// </summary>
    public static RdUnitTestPlatformMonoPreference ToRd(this PlatformMonoPreference? platformMonoPreference)
    {
      if (platformMonoPreference == null)
        return RdUnitTestPlatformMonoPreference.None;
      
      switch (platformMonoPreference)
      {
        case PlatformMonoPreference.PreferMicrosoftCLR:
          return RdUnitTestPlatformMonoPreference.PreferMicrosoftCLR;
        case PlatformMonoPreference.PreferMono:
          return RdUnitTestPlatformMonoPreference.PreferMono;
      }

      throw new ArgumentOutOfRangeException(nameof(platformMonoPreference), platformMonoPreference, null);
    }
    
    /// <summary>
    /// None becomes null, so a preference left unset on the Rd side stays unset in the launch
    /// settings.
    /// </summary>
    public static PlatformMonoPreference? FromRd(this RdUnitTestPlatformMonoPreference platformMonoPreference)
    {
      switch (platformMonoPreference)
      {
        case RdUnitTestPlatformMonoPreference.None:
          return null;
        case RdUnitTestPlatformMonoPreference.PreferMicrosoftCLR:
          return PlatformMonoPreference.PreferMicrosoftCLR;
        case RdUnitTestPlatformMonoPreference.PreferMono:
          return PlatformMonoPreference.PreferMono;
      }

      throw new ArgumentOutOfRangeException(nameof(platformMonoPreference), platformMonoPreference, null);
    }
  }
}

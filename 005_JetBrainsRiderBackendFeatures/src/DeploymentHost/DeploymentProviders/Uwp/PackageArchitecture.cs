/*
 * UNKNOWN is zero, so a default value of this enum reads as UNKNOWN.
 */
namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp;

public enum PackageArchitecture
{
  UNKNOWN = 0,
  NEUTRAL = 1,
  X86 = 2,
  X64 = 3,
  ARM = 4,
  ARM64 = 5
}

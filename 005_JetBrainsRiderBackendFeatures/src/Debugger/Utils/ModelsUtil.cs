/*
 * Maps two architecture enumerations, the JetBrains habitat one and
 * System.Runtime.InteropServices.Architecture, onto the protocol's PlatformArchitecture. Both
 * overloads cover X86, X64, Arm and Arm64. Any other value throws ArgumentOutOfRangeException
 * rather than being guessed.
 */
using System;
using JetBrains.HabitatDetector;
using JetBrains.Rider.Model.debuggerHelper;
using ClrArchitecture = System.Runtime.InteropServices.Architecture;

namespace JetBrains.Rider.Backend.Features.Debugger.Utils
{
  public static class ModelsUtil
  {
    public static PlatformArchitecture ToModel(this JetArchitecture architecture)
    {
      switch (architecture)
      {
        case JetArchitecture.Arm: return PlatformArchitecture.arm;
        case JetArchitecture.X64: return PlatformArchitecture.x64;
        case JetArchitecture.X86: return PlatformArchitecture.x86;
        case JetArchitecture.Arm64: return PlatformArchitecture.arm64;
        default:
          // A value with no protocol counterpart throws, so callers must handle or avoid it.
          throw new ArgumentOutOfRangeException(nameof(architecture), architecture, null);
      }
    }

    public static PlatformArchitecture ToModel(this ClrArchitecture architecture)
    {
      switch (architecture)
      {
        case ClrArchitecture.X86: return PlatformArchitecture.x86;
        // ClrMD's X64 (Amd64 in its older versions) maps to the protocol's x64.
        case ClrArchitecture.X64: return PlatformArchitecture.x64;
        case ClrArchitecture.Arm: return PlatformArchitecture.arm;
        case ClrArchitecture.Arm64: return PlatformArchitecture.arm64;
        default:
          throw new ArgumentOutOfRangeException(nameof(architecture), architecture, null);
      }
    }
  }
}

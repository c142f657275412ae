/*
 * Fills in default settings on a code cleanup profile for a given kind of custom profile. The
 * abstract base exposes one entry point taking the profile and the kind. The C# implementation is
 * registered for the C# language and writes descriptor values straight into the profile.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Daemon.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.Rider.Backend.Features.Intentions.CodeCleanup;

public abstract class CodeCleanupProfileCustomizerBase
{
  public enum CustomProfileKind
  {
    OptimizeImports,
    RearrangeCode,
    ForCleanupCode,
  }

  public abstract void SetDefaultSetting(CodeCleanupProfile profile, CustomProfileKind kind);
}

[Language(typeof(CSharpLanguage),  Instantiation.DemandAnyThreadUnsafe)]
[ZoneMarker(typeof(ILanguageCSharpZone))]
internal sealed class CSharpCodeCleanupProfileCustomizer : CodeCleanupProfileCustomizerBase
{
  public override void SetDefaultSetting(CodeCleanupProfile profile, CustomProfileKind kind)
  {
    switch (kind)
    {
      // OptimizeImports turns on using optimization and reference shortening, turns off wrapping
      // usings in a region and sets the region name to empty.
      case CustomProfileKind.OptimizeImports:
        profile.SetSetting(OptimizeUsings.OptimizeUsingsDescriptor, true);
        profile.SetSetting(OptimizeUsings.EmbraceUsingsInRegionDescriptor, false);
        profile.SetSetting(OptimizeUsings.RegionNameDescriptor, "");
        profile.SetSetting(OptimizeUsings.SHORTEN_REFERENCE_STYLE_DESCRIPTOR, true);
        break;
      case CustomProfileKind.RearrangeCode:
        profile.SetSetting(ReorderTypeMembers.REORDER_TYPE_MEMBERS_DESCRIPTOR, true);
        break;
    }
  }
}

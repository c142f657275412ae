/*
 * Stored as a byte; Empty is zero and so is the default value.
 */
namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CSharpFileLayout;

public enum DefaultPatternKind : byte
{
  Empty,
  WithRegions,
  WithoutRegions
}

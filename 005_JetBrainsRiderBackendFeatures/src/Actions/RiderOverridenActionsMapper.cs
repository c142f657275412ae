/*
 * Shell-wide mapper that swaps five editor action ids for Rider-specific ones and passes every
 * other id through unchanged.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Feature.Services.Actions;

namespace JetBrains.Rider.Backend.Features.Actions;

[ShellComponent(InstantiationEx.LegacyDefault)]
public sealed class RiderOverridenActionsMapper : OverridenActionsMapper
{
  /// <summary>
  /// For example, "StrictFormatCode" becomes "RiderStrictFormatCode", while an unlisted id such as
  /// "Copy" is returned as given.
  /// </summary>
  public override string MapId(string actionId) => actionId switch
  {
    "LineComment" => "RiderLineComment",
    "StrictFormatCode" => "RiderStrictFormatCode",
    "SpaciousFormatCode" => "RiderSpaciousFormatCode",
    "CompactFormatCode" => "RiderCompactFormatCode",
    "ReindentFormatCode" => "RiderReindentFormatCode",
    _ => actionId,
  };
}

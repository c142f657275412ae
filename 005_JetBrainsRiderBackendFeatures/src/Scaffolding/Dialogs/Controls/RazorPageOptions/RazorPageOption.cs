/*
 * Razor page dialog options with explicit values, each with a literal description and a localized
 * resource named through nameof.
 */
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;

public enum RazorPageOption
{
  /// <summary>
  /// Values are set explicitly, so reordering members does not change their stored numbers.
  /// </summary>
  [LocalizedDescription(
    "Generate _PageModel class",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.GeneratePageModelClass_DescriptionText)
  )]
  GeneratePageModelClass = 0,

  [LocalizedDescription(
    "Create as a _partial view",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.CreateAsAPartialView_DescriptionText)
  )]
  CreateAsPartialView = 1,

  [LocalizedDescription(
    "_Reference script libraries",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.ReferenceScriptLibraries_DescriptionText)
  )]
  ReferenceScriptLibraries = 2
}

/*
 * Razor page scaffolding templates with explicit values from zero to five. Each carries a literal
 * description and a resource name for a localized one.
 */
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;

public enum RazorPageTemplate
{
  /// <summary>
  /// The string argument is the literal text. DescriptionResourceType and DescriptionResourceName
  /// point at the localized resource, and nameof keeps the name checked at compile time.
  /// </summary>
  [LocalizedDescription(
    "Empty (without model)",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.EmptyWithoutModel_DescriptionText)
  )]
  Empty = 0,

  [LocalizedDescription(
    "Create",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.Create_DescriptionText)
  )]
  Create = 1,

  [LocalizedDescription(
    "Edit",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.Edit_DescriptionText)
  )]
  Edit = 2,

  [LocalizedDescription(
    "Delete",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.Delete_DescriptionText)
  )]
  Delete = 3,

  [LocalizedDescription(
    "Details",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.Details_DescriptionText)
  )]
  Details = 4,

  [LocalizedDescription(
    "List",
    DescriptionResourceType = typeof(Strings),
    DescriptionResourceName = nameof(Strings.List_DescriptionText)
  )]
  List = 5
}

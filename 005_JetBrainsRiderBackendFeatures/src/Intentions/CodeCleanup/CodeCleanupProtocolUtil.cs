/*
 * Converts backend cleanup task view models into protocol models for the client, recursing through
 * groups so a whole task tree maps to a matching model tree. Boolean and string tasks become leaf
 * models and groups become complex models whose children are converted first. Each model starts
 * with the view model's current value. When a lifetime is passed, later client edits are written
 * back into the view model until that lifetime ends. Any other view model type throws.
 */
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Intentions.CodeCleanup;

/// <summary>
/// Stateless helper; its single method is static and carries any wiring through the lifetime it is
/// given.
/// </summary>
internal class CodeCleanupProtocolUtil
{
  /// <summary>
  /// Passing null for the lifetime gives a one-way snapshot: values are copied and no write-back
  /// subscriptions are made. The same lifetime, or null, goes to every child of a group.
  /// </summary>
  public static ProfileActionModel ConvertCleanupTaskToRdModel(Lifetime? maybeLifetime, CleanupItemModel backendCleanupTaskViewModel)
  {
    if (backendCleanupTaskViewModel is BooleanCleanupTaskViewModel booleanCleanupTaskViewModel)
    {
      Assertion.Assert(booleanCleanupTaskViewModel.LanguageType != null, "booleanCleanupTaskViewModel.LanguageType != null");
      var res = new ProfileBoolActionModel(
        booleanCleanupTaskViewModel.Name,
        new PsiLanguageTypeModel(booleanCleanupTaskViewModel.Descriptor.LanguageCategory.DisplayName, booleanCleanupTaskViewModel.Descriptor.LanguageCategory.OrderNum),
        new CleanupGroupModel(booleanCleanupTaskViewModel.Descriptor.CleanupGroup.ToString())
      );
      // Seeds the protocol property before subscribing, so the client first sees the backend
      // value.
      res.IsEnabled.Value = booleanCleanupTaskViewModel.Value.Value;

      // The subscription lives only as long as the lifetime, so the view model stops taking client
      // edits once it ends.
      if (maybeLifetime is { } boolLifetime)
      {
        res.IsEnabled.Advise(boolLifetime, b =>
          booleanCleanupTaskViewModel.Value.Value = b
        );
      }
      return res;
    }

    if (backendCleanupTaskViewModel is StringCleanupTaskViewModel stringCleanupTaskViewModel)
    {
      Assertion.Assert(stringCleanupTaskViewModel.LanguageType != null, "booleanCleanupTaskViewModel.LanguageType != null");
      var res = new ProfileStringActionModel(
        stringCleanupTaskViewModel.Name,
        new PsiLanguageTypeModel(stringCleanupTaskViewModel.Descriptor.LanguageCategory.DisplayName, stringCleanupTaskViewModel.Descriptor.LanguageCategory.OrderNum),
        new CleanupGroupModel(stringCleanupTaskViewModel.Descriptor.CleanupGroup.ToString())
      );
      res.Value.Value = stringCleanupTaskViewModel.Value.Value;

      if (maybeLifetime is { } stringLifetime)
      {
        res.Value.Advise(stringLifetime, b =>
          stringCleanupTaskViewModel.Value.Value = b
        );
      }

      return res;
    }

    if (backendCleanupTaskViewModel is CleanupItemGroupModel complexCleanupTaskViewModel)
    {
      Assertion.Assert(complexCleanupTaskViewModel.Language != null, "complexCleanupTaskViewModel.Language != null");
      Assertion.Assert(complexCleanupTaskViewModel.Items != null, "complexCleanupTaskViewModel.Items != null");

      // Children are converted before the parent model is built, because the complex model takes
      // them as an array. A nested group recurses again.
      var childrenProtocolModels =
        complexCleanupTaskViewModel.Items.Select(subTask => ConvertCleanupTaskToRdModel(maybeLifetime, subTask))
          .ToArray();

      var res = new ProfileComplexActionModel(childrenProtocolModels,
        complexCleanupTaskViewModel.Name,
        new PsiLanguageTypeModel(complexCleanupTaskViewModel.Language?.DisplayName ?? "", complexCleanupTaskViewModel.Language?.OrderNum ?? -1),
        new CleanupGroupModel(complexCleanupTaskViewModel.Group?.ToString() ?? "")
      );
      // A null IsEnabled on the view model (a tristate value) is shown to the client as enabled.
      res.IsEnabled.Value = complexCleanupTaskViewModel.IsEnabled.Value ?? true;

      if (maybeLifetime is { } complexLifetime)
      {
        // This advises Change rather than the property itself, so setting up the subscription does
        // not write the defaulted true back. A null IsEnabled stays null until the client actually
        // changes it.
        res.IsEnabled.Change.Advise(complexLifetime, b =>
          complexCleanupTaskViewModel.IsEnabled.Value = b
        );
      }

      return res;
    }

    // Reached for any CleanupItemModel subtype not handled above, including at any depth under a
    // group.
    throw new OperationFailedException(
      $"Failed to convert cleanup task view model to Rider protocol model. Type '{backendCleanupTaskViewModel.GetType().Name}' is not supported.");
  }
}

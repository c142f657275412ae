/*
 * Provides a goto-class-member popup controller. Create prepares the model and builds the
 * controller: it clears the caption, checkbox and label texts, makes the checkbox and its checker
 * visible, and builds an aggregated items provider for the primary source file. The private
 * constructor passes no libraries flag to the base. Describe flattens tree nodes to level 0 and
 * shows the file as the container before wrapping the base description.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToClassMember;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGotoClassMemberController : GotoClassMemberController
  {
    /// <summary>
    /// Private, so instances come only from Create, which configures the model first.
    /// </summary>
    private RiderGotoClassMemberController(
      Lifetime lifetime,
      [NotNull] GotoByNameModel model,
      [NotNull] IMainWindowPopupWindowContext popupWindowContext,
      [NotNull] IExternalSourcesNavigationContextService externalSourcesService,
      [NotNull] ISolution solution,
      [NotNull] IGotoControllerItemsProvider itemsProvider,
      [NotNull] IPsiSourceFile primaryPsiSourceFile
    )
      : base(lifetime, model, popupWindowContext, externalSourcesService, solution, default(LibrariesFlag?),
        itemsProvider, primaryPsiSourceFile)
    {
    }

    public override int MenuItemsCountLimit => 100000;

    [NotNull]
    public static RiderGotoClassMemberController Create(Lifetime lifetime, [NotNull] GotoByNameModel model,
      [NotNull] IMainWindowPopupWindowContext popupWindowContext, [NotNull] IExternalSourcesNavigationContextService externalSourcesService,
      [NotNull] ISolution solution, [NotNull] IPsiSourceFile primaryPsiSourceFile)
    {
      // The model is set up here, before the controller is constructed from it.
      model.CaptionText.Value = "";
      model.CheckBoxText.Value = "";
      model.LabelText.Value = "";
      model.IsCheckBoxVisible.Value = true;
      model.IsCheckBoxCheckerVisible.Value = true;

      var itemsProvider = AggregatedGotoClassMemberItemsProvider.Create(lifetime, solution, primaryPsiSourceFile);

      return new RiderGotoClassMemberController(lifetime, model, popupWindowContext, externalSourcesService, solution,
        itemsProvider,
        primaryPsiSourceFile);
    }

    protected override JetPopupMenuItem Describe(PresentableGotoItem item)
    {
      var occurrence = item.Occurrence;
      // Items that are not tree nodes, or that have no occurrence, get the base description
      // without the level and container-style changes.
      if (!(item is PresentableGotoMenuItemTreeNode treeNode) || occurrence == null)
        return new JetPopupMenuItem((base.Describe(item), item), ourMenuItemDescriptor);

      // The level is set to 0 before base.Describe runs, so every tree node in the menu is
      // described at the top level.
      treeNode.Level = 0;
      UpdateContainerDisplayStyle(occurrence);

      return new JetPopupMenuItem((base.Describe(item), item), ourMenuItemDescriptor);
    }

    /// <summary>
    /// Only OnlyElement is replaced with File; any other container style is left as it is. The
    /// changed options are then assigned back to the occurrence.
    /// </summary>
    private static void UpdateContainerDisplayStyle([NotNull] IOccurrence occurence)
    {
      var presentationOptions = occurence.PresentationOptions;
      if (presentationOptions.ContainerStyle !=
          ContainerDisplayStyle.OnlyElement) return;

      presentationOptions.ContainerStyle = ContainerDisplayStyle.File;
      occurence.PresentationOptions = presentationOptions;
    }

    protected override bool ShouldHighlightMatchingIndices()
    {
      return false;
    }

    /// <summary>
    /// Every item returned by Describe shares this one descriptor, which is created with an empty
    /// string.
    /// </summary>
    [NotNull] private static readonly MenuItemDescriptor ourMenuItemDescriptor = new(String.Empty);
  }
}

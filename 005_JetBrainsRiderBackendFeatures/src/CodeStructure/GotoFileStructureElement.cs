/*
 * Wraps one goto popup item and its controller as a structure element that navigates to the
 * member. GotoTreeBuilder creates one per item, plus one with all nulls for the fake root.
 * Navigate logs an error and returns when the item or controller is missing, and logs a warning
 * and returns when the controller's primary source file is not valid. Otherwise it executes the
 * item through the controller.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers;
using JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToClassMember;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Goto;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  internal class GotoFileStructureElement : IFileStructureElement
  {
    [CanBeNull]
    private readonly RiderGotoClassMemberController myGotoController;
    [CanBeNull]
    private readonly JetPopupMenuItem myItem;

    public GotoFileStructureElement([CanBeNull] JetPopupMenuItem item, [CanBeNull]RiderGotoClassMemberController gotoController, [CanBeNull] IDeclaredElement node)
    {
      myItem = item;
      myGotoController = gotoController;
      // The tree model node wraps only the declared element and stays null when none is given.
      Node = node != null ? new TreeModelNodeBase(null, null, node) : null;
    }

    public TreeModelNode Node { get; }
    public void Navigate(bool shouldFocus)
    {
      if (myGotoController == null || myItem == null)
      {
        var logger = JetBrains.MelbeTra.TestRunner.Abstractions.Logger.GetLogger<GotoFileStructureElement>();
        if (myItem == null)
        {
          logger.Error("JetPopupMenuItem is null. Can't navigate to related file member.");
        }
        if (myGotoController == null)
        {
          logger.Error("RiderGotoClassMemberController is null. Can't navigate to related file member.");
        }
        return;
      }

      var file = myGotoController.PrimaryPsiSourceFile;
      if (!file.IsValid())
      {
        MelbeTra.TestRunner.Abstractions.Logger.GetLogger<GotoFileStructureElement>().Warn("Can't navigate to related file member. !file.IsValid().");
        return;
      }
      
      // The compilation context comes from the primary file's resolve context, and both it and the
      // read lock are held while the item executes.
      using (CompilationContextCookie.GetOrCreate(file.ResolveContext))
      using (ReadLockCookie.Create())
      {
        // Set right before execution so this call's focus choice applies.
        myGotoController.TransferFocus = shouldFocus;
        myGotoController.ExecuteSelectedItem(myItem);
      }
    }
  }
}

/*
 * Produces the text, rich text and icon for one Find Usages entry by running the occurrence
 * through a tree presenter into a scratch presentable item. The presenter is chosen once in the
 * constructor. DescribeUsage resets and reuses the same item, node and state objects on every
 * call.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Diagnostics;
using JetBrains.IDE.TreeBrowser;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public class RiderFindUsageList : RiderUsageList
  {
    /// <summary>
    /// Scratch objects shared by every DescribeUsage call instead of being allocated per
    /// occurrence; overlapping calls on one instance would overwrite each other's output.
    /// </summary>
    private readonly PresentableItem myPresentableItem = new ();
    private readonly FakeTreeModelNode myFakeNode = new (null);
    private readonly PresentationState myPresentationState = new ();
    private readonly StructuredPresenter<TreeModelNode, IPresentableItem> myPresenter;

    public RiderFindUsageList(Lifetime lifetime, ISolution solution,
      IconHost iconHost,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      [CanBeNull] IOccurrenceBrowserDescriptor descriptor) : base(lifetime,
      solution, iconHost, mainWindowPopupWindowContext, descriptor)
    {
      // A null descriptor, or one not derived from TreeModelBrowserDescriptorBase, falls back to a
      // new OccurrenceBrowserPresenter.
      myPresenter = (descriptor as TreeModelBrowserDescriptorBase)?.Presenter ?? 
                    new OccurrenceBrowserPresenter(solution);
    }
    
    protected override (string text, RichTextModel richtext, IconId icon) DescribeUsage(IOccurrence occurrence)
    
    {
      var presentableItem = myPresentableItem;
      presentableItem.Clear();
      myFakeNode.DataValue = occurrence;
      // Reset so the presenter never sees state left over from the previous occurrence.
      myPresentationState.Focused = myPresentationState.Selected = myPresentationState.Expanded = false;
      myPresenter.UpdateItem(occurrence, myFakeNode, presentableItem, myPresentationState);
      
      var images = presentableItem.Images;
      
      Assertion.Assert(images.Count <= 1, "Find Usages doesn't support items with multiple icons");
      // The assertion allows zero or one image; zero images yield a null icon.
      IconId? icon = images.Count == 0 ? null : images[0].Icon;

      return (presentableItem.RichText.Text, presentableItem.RichText.ToModelRichText(), icon);
    }
  }
}

/*
 * Exposes the search targets of a SearchDescriptor to the frontend as an RdUsageTargetList and
 * navigates to one of them on request. The constructor copies the descriptor's occurrences into a
 * list and builds one RdUsageTarget per occurrence, using the list position as its index. Both
 * lists therefore share indices, and the Index in a navigation request selects the same entry in
 * each. Text and icon are obtained by running the descriptor's presenter against a placeholder
 * item and node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public class RiderUsageTargetList
  {
    private readonly IconHost myIconHost;

    [NotNull]
    protected readonly SearchDescriptor Descriptor;

    [NotNull]
    public RdUsageTargetList Model { get; }

    [NotNull]
    private readonly StructuredPresenter<TreeModelNode, JetBrains.Application.UI.Controls.Utils.IPresentableItem>
      myPresenter;

    [NotNull]
    private readonly IList<object> myOccurrenceTargets;

    [NotNull]
    private readonly List<RdUsageTarget> myUsageTargets;

    [NotNull]
    private readonly IMainWindowPopupWindowContext myMainWindowPopupWindowContext;

    public RiderUsageTargetList(Lifetime lifetime, IconHost iconHost, [NotNull] SearchDescriptor descriptor,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      myIconHost = iconHost;
      Descriptor = descriptor;
      myPresenter = descriptor.Presenter;
      myMainWindowPopupWindowContext = mainWindowPopupWindowContext;

      // A fixed copy keeps the indices stable for as long as the model exists.
      myOccurrenceTargets = descriptor.SearchTargetOccurrences.AsList();
      myUsageTargets = new List<RdUsageTarget>();
      for (var i = 0; i < myOccurrenceTargets.Count; i++)
        myUsageTargets.Add(CreateUsageTarget(i, myOccurrenceTargets[i]));
      
      Model = new RdUsageTargetList(GetTargetsTitle(), myUsageTargets);

      // Navigation requests from the frontend are handled only while the lifetime is alive.
      Model.NavigateTo.Advise(lifetime, NavigateTo);
    }

    private RdUsageTarget CreateUsageTarget(int index, object occurrenceTarget)
    {
      var item = new FakePresentableItem();
      myPresenter.UpdateItem(occurrenceTarget, new FakeTreeModelNode(occurrenceTarget), item, new PresentationState());
      // SingleOrDefault gives null when the presenter adds no image, and throws if it adds more
      // than one.
      var icon = item.Images.SingleOrDefault()?.Icon;
      var text = item.RichText.Text;
      var usageTarget = new RdUsageTarget(index, text,
        icon.IfNotNull(x => myIconHost.Transform(x)));

      Update(usageTarget, occurrenceTarget);

      return usageTarget;
    }

    protected virtual string GetTargetsTitle()
    {
      // No targets gives a null title. One target gives SearchTarget_Text, and two or more give
      // SearchTargets_Text.
      if (myOccurrenceTargets.IsEmpty())
        return null;
      return myOccurrenceTargets.Count == 1
        ? Strings.SearchTarget_Text
        : Strings.SearchTargets_Text;
    }

    private void NavigateTo(RdUsageTargetNavigationData data) => ReadLockCookie.Execute(
      () =>
      {
        // Sets a universal compilation context only if none is active, and disposes it when the
        // lambda ends.
        using var ctx = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();

        var index = data.Index;
        // Marks the target valid again before navigating, so a target that failed earlier gets a
        // fresh result.
        Update(index);
        
        var node = new FakeTreeModelNode(myOccurrenceTargets[index]);
        var result = Descriptor.Navigate(node, myMainWindowPopupWindowContext.Source, true,
          TabOptions.SwitchToWindow);
        // A failed navigation (false) marks the frontend entry invalid until the next attempt.
        myUsageTargets[index].IsValid.SetValue(result);
      });

    private void Update(int index)
    {
      Update(myUsageTargets[index], myOccurrenceTargets[index]);
    }

    private void Update(RdUsageTarget usageTarget, object target)
    {
      usageTarget.IsValid.SetValue(true);
    }
  }
}

/*
 * Describes a Show Usages entry by asking the shared OccurrencePresentationManager for the
 * occurrence's description and splitting it into plain text, rich text model and icon. Unlike the
 * Find Usages list, it keeps no per-call scratch state.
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
  public class RiderShowUsagesList : RiderUsageList
  {
    /// <summary>
    /// Taken from the singleton once at construction and used for every occurrence.
    /// </summary>
    private readonly OccurrencePresentationManager myManager = OccurrencePresentationManager.Instance;

    public RiderShowUsagesList(Lifetime lifetime, ISolution solution,
      IconHost iconHost,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      [CanBeNull] IOccurrenceBrowserDescriptor descriptor) : base(lifetime,
      solution, iconHost, mainWindowPopupWindowContext, descriptor)
    {
    }

    protected override (string text, RichTextModel richtext, IconId icon) DescribeUsage(IOccurrence occurrence)
    {
      var description = myManager.DescribeOccurrence(occurrence);
      
      // The plain string and the rich text model both come from the same description text, so they
      // always match.
      return (description.Text.Text, description.Text.ToModelRichText(), description.Icon);
    }
  }
}

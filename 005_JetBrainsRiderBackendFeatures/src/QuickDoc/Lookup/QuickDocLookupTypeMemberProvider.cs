/*
 * Serves quick documentation for the item currently selected in a completion popup.
 * QuickDocLookupUtil finds that item by walking from the text control to its completion session,
 * then mapping the selected protocol item back to a backend lookup item. Resolve first prefers a
 * presenter the item supplies itself. Failing that, it delegates to QuickDocTypeMemberProvider
 * when lookup declared elements exist and that provider can navigate, and otherwise answers with
 * the blank presenter.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel.DataContext;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Completion;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Lookup
{
  [QuickDocProvider(-1000)]
public class QuickDocLookupTypeMemberProvider : IQuickDocProvider
{
    [NotNull]
    private readonly ISolution mySolution;

    [NotNull]
    private readonly QuickDocTypeMemberProvider myQuickDocTypeMemberProvider;

    [NotNull]
    private readonly DocumentManager myDocumentManager;

    public QuickDocLookupTypeMemberProvider([NotNull] ISolution solution,
                                            [NotNull] QuickDocTypeMemberProvider quickDocTypeMemberProvider,
                                            [NotNull] DocumentManager documentManager)
    {
      mySolution = solution;
      myQuickDocTypeMemberProvider = quickDocTypeMemberProvider;
      myDocumentManager = documentManager;
    }

    /// <summary>
    /// Only a selected completion item is required here; whether documentation can actually be
    /// built is decided in Resolve.
    /// </summary>
    public bool CanNavigate(IDataContext context)
    {
      return QuickDocLookupUtil.GetCurrentLookupItem(context) != null;
    }

    public void Resolve(IDataContext context, Action<IQuickDocPresenter, PsiLanguageType> resolved)
    {
      // With no selected item, the switch receives null and yields (null, null), so control falls
      // through to the checks below.
      var (presenter, language) = GetPresenterAndLanguage(QuickDocLookupUtil.GetCurrentLookupItem(context));

      if (presenter is not null)
      {
        resolved(presenter, language);
        return;
      }

      // If either condition fails, resolution ends here with an empty document instead of
      // delegating.
      if (context.GetData(QuickDocLookupDataConstants.LOOKUP_DECLARED_ELEMENTS).IsNullOrEmpty() ||
          !myQuickDocTypeMemberProvider.CanNavigate(context))
      {
        var document = context.GetData(DocumentModelDataConstants.DOCUMENT);
        // The presentation language comes from the document's project file; with no document, a
        // null container is passed.
        var lang = PresentationUtil.GetPresentationLanguageByContainer(document == null ? null : myDocumentManager.TryGetProjectFile(document), mySolution);
        resolved(QuickDockBlankPresenter.Instance, lang);
        return;
      }

      myQuickDocTypeMemberProvider.Resolve(context, resolved);
    }

    /// <summary>
    /// An item implementing IQuickDocProvidingLookupItem is matched before the aspect form. A
    /// presenter returned as null also sends Resolve on to its fallbacks.
    /// </summary>
    internal static (IQuickDocPresenter, PsiLanguageType) GetPresenterAndLanguage(ILookupItem lookupItem)
    {
      return lookupItem switch
      {
        IQuickDocProvidingLookupItem item => (item.GetPresenter(), item.Language),
        IAspectLookupItem<IQuickDocProvidingLookupItemInfo> aspectItem => (aspectItem.Info.GetPresenter(), aspectItem.Info.Language),
        _ => (null, null)
      };
    }
  }

  internal static class QuickDocLookupUtil
  {
    [CanBeNull]
    internal static ILookupItem GetCurrentLookupItem([NotNull] IDataContext context)
    {
      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
      // Any missing link from the text control to the completion session ends in null and no item.
      var completionModel = textControl?.GetTextControlSynchronizer()?.TextControlModel.GetCompletionModel()
        .CompletionSession;
      if (completionModel is null)
        return null;

      if (!completionModel.HasValue())
        return null;

      var protocolItem = completionModel.Value?.Session.CurrentSelectedItem;
      // Covers both an absent selection and a selection without a value.
      if (protocolItem?.HasValue() != true)
        return null;

      var completionItem = protocolItem.Value;
      // The protocol item's Id is the index used to find the backend lookup item; a failed lookup
      // trips the assertion below.
      var realItem = textControl.GetLookupItemByIndex(completionItem.Id);
      realItem.AssertNotNull("Can't find real lookup item for existing protocol item");

      return realItem;
    }
  }
}

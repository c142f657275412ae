/*
 * Serves the backend side of the "show implementations" session: for each new session it resolves
 * the selected declared elements, keeps those whose language supports peeking, and pushes each
 * peek result to the session as an item. When exactly one element survives, it is expanded to
 * itself plus its inheritors or implementing members. The background search appends to an
 * occurrences list, and navigation requests read that same list by item id on the main thread.
 * SearchDone is set once the search ends, whether it found items, found nothing or threw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.RdBackend.Common.Features.Completion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Impl.search;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.QuickDefinition
{
  [SolutionComponent]
  internal class ImplementationViewHost
  {
    private readonly ILogger myLogger;
    private readonly IPsiServices myPsiServices;
    private readonly CompletionHost myCompletionHost;
    private readonly DataContexts myDataContexts;
    private readonly IconHost myIconHost;
    private readonly QuickDefinitionUtilRider myQuickDefinitionUtil;

    public ImplementationViewHost(Lifetime lifetime, SolutionModel solutionModel, ILogger logger, IPsiServices psiServices,
      CompletionHost completionHost, DataContexts dataContexts, IconHost iconHost, QuickDefinitionUtilRider quickDefinitionUtil)
    {
      myLogger = logger;
      myPsiServices = psiServices;
      myCompletionHost = completionHost;
      myDataContexts = dataContexts;
      myIconHost = iconHost;
      myQuickDefinitionUtil = quickDefinitionUtil;

      // View calls SubscribeOnSessionModel for each session value, with a lifetime that ends when
      // the value is replaced or this component's lifetime ends.
      var implementationViewSessionModel = solutionModel.GetCurrentSolution().GetShowImplementationsModel().Session;
      implementationViewSessionModel.View(lifetime, SubscribeOnSessionModel);
    }

    /// <summary>
    /// A null value means there is no active session, so nothing is subscribed.
    /// </summary>
    private void SubscribeOnSessionModel(Lifetime lifetime, ImplementationViewSessionModel sessionModel)
    {
      if (sessionModel == null) return;
      myLogger.Verbose($"{nameof(ImplementationViewHost)}: viewing new session...");

      var occurrences = new List<IOccurrence>();
      // Each Next() ends the previous navigation's lifetime, so only the data context of the
      // latest navigation request stays alive.
      var navigationLifetimes = new SequentialLifetimes(lifetime);

      sessionModel.Navigate.Advise(lifetime, model =>
      {
        HandleNavigation(sessionModel, model, occurrences, navigationLifetimes.Next());
      });

      HandleSessionInBackground(sessionModel, occurrences, lifetime);
    }

    private void HandleSessionInBackground(ImplementationViewSessionModel sessionModel, List<IOccurrence> occurrences, Lifetime lifetime)
    {
      // Documents are committed on the calling thread before the background task starts, so the
      // search sees the current text.
      using (TryReadLockCookie.Create(NullProgressIndicator.Create(), myPsiServices.Locks))
        myPsiServices.Files.CommitAllDocuments();

      ShellLifetimes.StartBackgroundAsync(lifetime, async () =>
      {
        await HandleSession(sessionModel, occurrences, lifetime);
      });
    }

    private async Task HandleSession(ImplementationViewSessionModel session, List<IOccurrence> occurrences, Lifetime lifetime)
    {
      try
      {
        var dataContext = CreateDataContext(session, lifetime);
        // The module context is read under a background read lock and is reused for the language
        // filter, FindElements and result consumption.
        var context = await ShellLifetimes.StartBackgroundRead(lifetime, () => dataContext.GetContext());

        // The result can be null, for example when no text control is found on the completion
        // path, so the next line uses ?. and the check below treats null like empty.
        var selectedDeclaredElements = (await FindSelectedDeclaredElement(session, lifetime));
        var toHandle = selectedDeclaredElements
          ?.Where(x => IsPeekDefinitionSupported(x, context)).ToArray();

        if (toHandle == null || toHandle.IsEmpty()) return;
        // The session title shows the first element's short name even when several elements are
        // listed.
        session.Text.Value = toHandle.First()?.ShortName;

        // With two selected elements both are listed as they are; with exactly one, FindElements
        // turns it into the element plus its inheritors or implementations.
        var elementsToHandle = toHandle.Length != 1
          ? toHandle
          : FindElements(context, toHandle[0], dataContext).AsEnumerable();

        foreach (var r in elementsToHandle)
        {
          myQuickDefinitionUtil.ConsumeDocumentPeekResults(r, context, (result, occurrence) =>
          {
            // The id is Items.Count before this add, and the occurrence is appended just before
            // the item, so occurrences[id] is this item's occurrence.
            var elementModel = new ImplementationViewElementModel(session.Items.Count, result.Name, result.Name,
              result.PresentableLocation,
              myIconHost.Transform(result.IconId),
              new RdFileDocumentIdImpl(result.Location, "file"), result.StartOffset, result.EndOffset, result.NavigationOffset);
            occurrences.Add(occurrence);
            session.Items.Add(elementModel);
          }, lifetime);
        }
      }
      catch (Exception ex)
      {
        // Exceptions are logged and not rethrown, so the background task ends normally.
        myLogger.LogException(ex);
      }
      finally
      {
        // Runs on every exit path, including the early return for an empty result, so the client
        // always learns that the search is over.
        session.SearchDone.Set(JetBrains.Core.Unit.Instance);
      }
    }

    private void HandleNavigation(ImplementationViewSessionModel sessionModel, ImplementationViewNavigateToModel navigateTo, List<IOccurrence> occurrences, Lifetime lifetime)
    {
      myPsiServices.Locks.AssertMainThread();
      using (TryReadLockCookie.Create(NullProgressIndicator.Create(), myPsiServices.Locks))
      {
        myPsiServices.Files.CommitAllDocuments();

        // navigateTo.Id indexes the session items, and the item's own Id indexes the parallel
        // occurrences list.
        var element = sessionModel.Items[navigateTo.Id];
        var occurrence = occurrences[element.Id];
        if (occurrence == null) return;

        // The data context is bound to the navigation lifetime, which ends when the next
        // navigation request arrives.
        var dataContext = CreateDataContext(sessionModel, lifetime);
        using (FinderModuleReferenceResolveContextProvider.Create())
        using (CompilationContextCookie.GetOrCreate(dataContext.GetContext()))
        {
          var options = NavigationOptions.FromDataContext(dataContext, RichText.Empty.NON_LOCALIZABLE());
          occurrence.Navigate(occurrence.GetSolution(), options.PopupWindowContextSource,
            navigateTo.RequestFocus);
        }
      }
    }

    /// <summary>
    /// With a completion id, elements come from the lookup item at that index; otherwise they come
    /// from the data context's DECLARED_ELEMENTS, wrapped in a completed task.
    /// </summary>
    private Task<ICollection<IDeclaredElement>> FindSelectedDeclaredElement(ImplementationViewSessionModel sessionModel, Lifetime lifetime)
    {
      var context = CreateDataContext(sessionModel, lifetime);
      if (IsInvokedFromCompletion(sessionModel.CompletionId))
      {
        var completionText = context.TextControl();
        if (completionText != null)
          return ObtainTargetElements(completionText, sessionModel.CompletionId, lifetime);
      }

      return Task.FromResult(ObtainTargetElements(context));
    }

    /// <summary>
    /// The list starts with the element itself; an invalid element yields an empty list, which adds
    /// no items.
    /// </summary>
    private List<IDeclaredElement> FindElements(IModuleReferenceResolveContext context, IDeclaredElement declaredElement, IDataContext dataContext)
    {
      using (TryReadLockCookie.Create(NullProgressIndicator.Create(), myPsiServices.Locks))
      using (FinderModuleReferenceResolveContextProvider.Create())
      using (CompilationContextCookie.OverrideOrCreate(context))
      {
        var occurrences = new List<IDeclaredElement>();
        if (!declaredElement.IsValid()) return occurrences;


        occurrences.Add(declaredElement);
        var typeElement = declaredElement as ITypeElement;
        // For a type, inheritors are searched in the whole solution plus the internal
        // accessibility domain of the type's module.
        if (typeElement != null)
          myPsiServices.Finder.FindInheritors(typeElement,
            CreateSearchDomain(typeElement).CreateFilteringResultConsumer(occurrences.ConsumeDeclaredElements()),
            NullProgressIndicator.Create());

        var overridableMember = declaredElement as IOverridableMember;
        if (overridableMember != null)
        {
          // The element under the selected expression supplies the type element passed to
          // FindImplementingMembers alongside the overridable member.
          var selectedElement = GetSelectedElement(dataContext);
          myPsiServices.Finder.FindImplementingMembers(overridableMember, selectedElement.Type().GetTypeElement(),
          EmptySubstitution.INSTANCE,
          CreateSearchDomain(overridableMember.GetContainingType()).CreateFilteringResultConsumer(occurrences.ConsumeDeclaredElements()),
          SearchImplementorsPattern.ALL_OVERRIDDEN_MEMBERS,
          NullProgressIndicator.Create());
        }

        return occurrences;
      }
    }

    [CanBeNull]
    private ICollection<IDeclaredElement> ObtainTargetElements(IDataContext context)
    {
      using (TryReadLockCookie.Create(NullProgressIndicator.Create(), myPsiServices.Locks))
      using (FinderModuleReferenceResolveContextProvider.Create())
      using (CompilationContextCookie.OverrideOrCreate(context.GetContext()))
        return context.GetData(PsiDataConstants.DECLARED_ELEMENTS);
    }

    [CanBeNull]
    private ICollection<IDeclaredElement> ObtainTargetElements(JetPopupMenu menu, IDataContext context, int popupElementId)
    {
      using (TryReadLockCookie.Create(NullProgressIndicator.Create(), myPsiServices.Locks))
      using (FinderModuleReferenceResolveContextProvider.Create())
      using (CompilationContextCookie.OverrideOrCreate(context.GetContext()))
      {
        // popupElementId is one-based against CurrentItems, so id 1 reads CurrentItems[0];
        // anything other than a ReferenceOccurrence gives null.
        var occurrence = menu.Document?.CurrentItems[popupElementId - 1]?.Key as ReferenceOccurrence;
        if (occurrence != null)
        {
            // Without a solution in the context no element is produced.
            if (context.GetData(ProjectModelDataConstants.SOLUTION) == null)
                return null;

            // The containing type member is preferred; the type element is used only when there is
            // no member.
            var declaredElement = (occurrence.GetTypeMember() ?? occurrence.GetTypeElement())?.GetValidDeclaredElement();
            return declaredElement == null ? null : new[] { declaredElement };
        }
        return null;
      }
    }

    [CanBeNull]
    private IDeclaredElement GetSelectedElement(IDataContext context)
    {
      // Resolves the declared elements at the start offset of the selected expression and returns
      // the first one, or null when the solution, the expression or any match is missing.
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      var selectedExpression = context.GetData(PsiDataConstants.SELECTED_EXPRESSION);
      if (solution == null || selectedExpression == null) return null;

      bool isFound;
      return TextControlToPsi
        .GetDeclaredElements(solution, selectedExpression.GetDocumentStartOffset(), default(SourceFilesMask), out isFound)
        .FirstOrDefault();
    }

    [ItemCanBeNull]
    private async Task<ICollection<IDeclaredElement>> ObtainTargetElements(ITextControl textControl, int? completionId, Lifetime lifetime)
    {
      // Without a completion id there is no lookup item to read, so the result is null.
      if (!completionId.HasValue) return null;
      // The lookup item is read under a main-thread read lock, because it belongs to the text
      // control's completion state.
      var lookupItemByIndex = await ShellLifetimes.StartMainRead(lifetime,
        () => textControl.GetLookupItemByIndex(completionId.Value));
      return lookupItemByIndex.GetAllDeclaredElements().Select(x => x.Element).ToArray();
    }

    /// <summary>
    /// Starts from a solution-wide domain; when a type element is given, the internal accessibility
    /// domain of its module is added by union.
    /// </summary>
    private ISearchDomain CreateSearchDomain([CanBeNull] IClrDeclaredElement typeElement)
    {
      var searchDomain = myPsiServices.SearchDomainFactory.CreateSearchDomain(myPsiServices.Solution, false);
      if (typeElement == null)
        return searchDomain;

      var internalAccessibilityDomain = myPsiServices.SearchDomainFactory.CreateInternalAccessibilityDomain(typeElement.Module);
      return searchDomain.Union(internalAccessibilityDomain);
    }

    /// <summary>
    /// A data context sent with the session takes precedence; otherwise the context of the
    /// currently active control is used.
    /// </summary>
    private IDataContext CreateDataContext(ImplementationViewSessionModel session, Lifetime lifetime)
    {
      var riderActions = Shell.Instance.GetComponent<RiderActions>();
      if (session.DataContext != null)
        return riderActions.DataContextFactory.CreateDataContextFrom(lifetime, session.DataContext);

      return myDataContexts.CreateOnActiveControl(lifetime);
    }

    /// <summary>
    /// The check is delegated to the quick-definition service of the element's presentation
    /// language, run under the given compilation context.
    /// </summary>
    private static bool IsPeekDefinitionSupported(IDeclaredElement selectedElement, IModuleReferenceResolveContext context)
    {
      using (CompilationContextCookie.OverrideOrCreate(context))
        return LanguageManager.Instance.GetService<IQuickDefinitionLanguageService>(selectedElement.PresentationLanguage)
          .IsSupported(selectedElement);
    }

    /// <summary>
    /// A completion id is present only when the session was opened from a completion popup.
    /// </summary>
    private static bool IsInvokedFromCompletion(int? completionId)
    {
      return completionId.HasValue;
    }
  }
}

/*
 * Serves quick documentation to the frontend through the solution's protocol quick-doc model. The
 * constructor registers three handlers: starting a lightweight hover session, fetching info by
 * link, and navigating. The link and navigate handlers both use myLastQuickDocNavigationContext,
 * which is set only when a lightweight session resolves an element, so they must follow a
 * successful session start or the assertion fails. ExecuteSessionOnBackgroundAsync builds a full
 * session and publishes it in QuickDocSessions under a fresh numeric id. Both paths share
 * DoExecuteSession, which resolves the element, builds the first page and wires per-session link,
 * navigation and refetch handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.DataContext;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Daemon.Tooltips;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [SolutionComponent]
  public class QuickDocHost
  {
    private const string NoDocumentationMessage = "No documentation found";

    private readonly Lifetime myLifetime;
    /// <summary>
    /// Source of session ids; it is only advanced through Interlocked.Increment, so the first id
    /// handed out is 1.
    /// </summary>
    private int mySessionsId;

    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly IQuickDocService myQuickDocService;
    [NotNull] private readonly RiderDocumentationContextCreator myDocumentationContextCreator;
    [NotNull] private readonly IEnumerable<IQuickDocSuppressor> myQuickDocSuppressors;
    [NotNull] private readonly ITextAttributesKeyProvider myTextAttributesKeyProvider;

    /// <summary>
    /// Built once and reused wherever a presenter yields no text or a link does not resolve.
    /// </summary>
    [NotNull] private readonly RichAttributedTextModel myNoDocumentationModel;
    /// <summary>
    /// Overwritten by each lightweight session that resolves an element and read by the lightweight
    /// link and navigate handlers; it stays null until the first such session.
    /// </summary>
    [CanBeNull] private RiderQuickDocNavigationContext myLastQuickDocNavigationContext;

    public QuickDocHost(Lifetime lifetime, [NotNull] ISolution solution, [NotNull] IQuickDocService quickDocService,
      [NotNull] RequirementsManager requirementsManager,
      [NotNull] RiderDocumentationContextCreator documentationContextCreator,
      [NotNull] IEnumerable<IQuickDocSuppressor> quickDocSuppressors, [NotNull]ITextAttributesKeyProvider textAttributesKeyProvider)
    {
      mySolution = solution;
      myQuickDocService = quickDocService;
      myLifetime = lifetime;
      myDocumentationContextCreator = documentationContextCreator;
      myQuickDocSuppressors = quickDocSuppressors;
      myTextAttributesKeyProvider = textAttributesKeyProvider;
      myNoDocumentationModel = ((RichText) NoDocumentationMessage).ToRichAttributedTextModel(myTextAttributesKeyProvider);

      // Each Next() call ends the lifetime it returned before, so starting a new hover session
      // cancels the previous one that is still running.
      var lifetimes = new SequentialLifetimes(myLifetime);
      var quickDocHostModel = solution.GetProtocolSolution().GetQuickDocHostModel();
      quickDocHostModel.StartLightweightQuickDocSession.Set(async (callLifetime, request) =>
      {
        // Intersecting with the call lifetime also ends the session if the frontend cancels this
        // particular request.
        var sessionLifetime = lifetimes.Next().Intersect(callLifetime);
        // Stays null, and null goes back to the frontend, when no context can be built, the PSI
        // file is not ready, hovering is suppressed or nothing resolves.
        LightweightQuickDocSession session = null;
        await ShellLifetimes.StartBackgroundInterruptableRead(sessionLifetime, () =>
        {
          var dataContext =
            documentationContextCreator.CreateDocumentationContext(sessionLifetime, request);
          if (dataContext == null)
            return;

          var requirement = CurrentPsiFileRequirement.FromDataContext(dataContext);
          // When the current PSI file is not ready, the requirement is queued and this request
          // produces no session.
          if (!requirement.IsReady)
          {
            requirementsManager.PushRequirement(requirement, null);
            return;
          }

          using (var compilationContext =
            CompilationContextCookie.GetOrCreate(dataContext.GetData(DocumentModelDataConstants
              .DOCUMENT).GetContext(mySolution)))
          {
            // Hover-only suppression; DoExecuteSession separately applies the general
            // IsDocumentationSuppressed check.
            if (myQuickDocSuppressors.Any(suppressor => suppressor.ShouldSuppressHoverDocs(dataContext)))
              return;

            // The callback stores the navigation context so the two lightweight handlers below can
            // act on this session's element.
            var innerSession = DoExecuteSession(dataContext, SaveQuickDocNavigationContext);
            session = ToLightweightQuickDocSession(innerSession);
          }
        }, true);
        return session;
      });

      quickDocHostModel.FetchInfoByLinkLight.Set(link =>
      {
        var context = Assertion.NotNull(myLastQuickDocNavigationContext, "myLastQuickDocNavigationContext");
        return FetchInfoByLink(link, context);
      });

      quickDocHostModel.NavigateLight.Set(
        args =>
        {
          var context = Assertion.NotNull(myLastQuickDocNavigationContext, "myLastQuickDocNavigationContext");
          Navigate(args, context);
          return Unit.Instance;
        });
    }

    [CanBeNull]
    private LightweightQuickDocSession ToLightweightQuickDocSession(
      [CanBeNull] QuickDocSession session)
    {
      if (session == null) return null;

      // Only the first page and the text control id are passed on; the lightweight session carries
      // none of the link, navigate or refetch handlers.
      return new LightweightQuickDocSession(session.InitialInfo, session.TextControl);
    }

    /// <summary>
    /// Returns the id under which the session was published, or null when no session could be
    /// built.
    /// </summary>
    public async Task<int?> ExecuteSessionOnBackgroundAsync(Lifetime lifetime,
      [NotNull] IDataContext context)
    {
      var session = await ShellLifetimes.StartBackgroundInterruptableRead(lifetime, () =>
      {
        // The nested lifetime ends when this block exits, so the supplemented data context lives
        // only while the session is being built.
        using (var definition = lifetime.CreateNested())
        {
          var innerLifetime = definition.Lifetime;
          var documentationContext =
            myDocumentationContextCreator.SupplementContext(innerLifetime, context, null);

          // original MelbeTra search uses universal context to interact with primary PSI project.
          // Here we use a safe way to force Universal context for current thread
          using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
          {
            return DoExecuteSession(documentationContext);
          }
        }
      }, false);
      if (session == null)
        return null;
      var quickDocHostModel = mySolution.GetProtocolSolution().GetQuickDocHostModel();
      // Interlocked keeps ids unique when several sessions finish at the same time.
      var sessionId = Interlocked.Increment(ref mySessionsId);
      quickDocHostModel.QuickDocSessions[sessionId] = session;
      return sessionId;
    }

    /// <summary>
    /// Returns null when documentation is suppressed, no document is found, the text control has no
    /// id, or ResolveGoto never invokes the callback. If the callback runs more than once, the last
    /// session wins and the callback argument is invoked each time.
    /// </summary>
    [CanBeNull]
    private QuickDocSession DoExecuteSession([NotNull] IDataContext context,
      [CanBeNull] Action<RiderQuickDocNavigationContext> onDocumentationReferenceResolved = null)
    {
      if (IsDocumentationSuppressed(context))
        return null;

      var textControl = context.GetData(JetBrains.TextControl.DataContext.TextControlDataConstants.TEXT_CONTROL);
      // The text control's document is preferred; the data context's document is the fallback when
      // no text control exists.
      var document = textControl?.Document ??
                     context.GetData(DocumentModelDataConstants.DOCUMENT);

      if (document == null)
        return null;

      TextControlId textControlId = null;
      if (textControl != null)
      {
        // make sure textControl is valid and we could pass it to the frontend
        textControlId = textControl.GetTextControlId();
        if (textControlId == null) return null;
      }

      QuickDocSession result = null;
      myQuickDocService.ResolveGoto(context, (presenter, language) =>
      {
        var id = presenter.GetId();
        var htmlPresenter = presenter.GetHtml(language);
        // A presenter with no text still yields a page, using the shared "No documentation found"
        // model.
        var initialInfo = new QuickDocElementInfo(htmlPresenter.Text?.ToRichAttributedTextModel(
                                                    myTextAttributesKeyProvider) ??
                                                  myNoDocumentationModel, htmlPresenter.Title?.Text,
          id);
        var session = new QuickDocSession(initialInfo, textControlId);

        // The source file may be null; the navigation context then falls back to the universal
        // resolve context.
        var sourceFile = document.GetPsiSourceFile(mySolution);
        var quickDocNavigationContext =
          new RiderQuickDocNavigationContext(sourceFile, presenter, htmlPresenter.Title?.Text,
            language);
        onDocumentationReferenceResolved?.Invoke(quickDocNavigationContext);
        session.FetchInfoByLink.Set(link => FetchInfoByLink(link, quickDocNavigationContext));
        session.Navigate.Advise(Lifetime.Eternal, args => Navigate(args, quickDocNavigationContext));
        // Refetching builds a new data context with no request and resolves again; it returns null
        // if nothing resolves and the last resolved element otherwise.
        session.FetchQuickDocAgain.Set((callLifetime, _) =>
        {
          var dataContext = myDocumentationContextCreator.CreateDocumentationContext(callLifetime, null);
          Assertion.AssertNotNull(dataContext, "context");
          QuickDocElementInfo elementInfo;
          using (CompilationContextCookie.GetOrCreate(dataContext.GetContext()))
          {
            elementInfo = null;
            myQuickDocService.ResolveGoto(dataContext, (refetchedPresenter, languageType) =>
            {
              var refetchedId = refetchedPresenter.GetId();
              var refetchedHtmlPresenter = refetchedPresenter.GetHtml(languageType);
              elementInfo = new QuickDocElementInfo(refetchedHtmlPresenter.Text?.ToRichAttributedTextModel(
                                                      myTextAttributesKeyProvider) ??
                                                    myNoDocumentationModel, refetchedHtmlPresenter.Title?.Text, refetchedId);
            });
            return elementInfo;
          }
        });
        result = session;
      });
      return result;
    }

    /// <summary>
    /// Turns a link URI into an XML doc id and resolves it relative to the current presenter. An
    /// unresolved id still returns a page: the no-documentation text, the context's fallback title
    /// and that id.
    /// </summary>
    private QuickDocElementInfo FetchInfoByLink([NotNull] string link, RiderQuickDocNavigationContext context)
    {
      // The read lock and compilation context are taken here because these handlers work on PSI
      // outside the read started for the session.
      using var readLockCookie = ReadLockCookie.Create();
      using var compilationContext =
        CompilationContextCookie.GetOrCreate(context.Document.GetContext(mySolution));
      var xmlDocId = XmlDocHtmlPresenter.UriToXmlDocId(link);
      var presenter = context.Presenter.Resolve(xmlDocId);
      if (presenter == null)
        return new QuickDocElementInfo(myNoDocumentationModel, context.FallbackTitle,
          xmlDocId);

      var htmlPresenter = presenter.GetHtml(context.Language);
      return new QuickDocElementInfo(htmlPresenter.Text?.ToRichAttributedTextModel(myTextAttributesKeyProvider) ??
                                     myNoDocumentationModel,
        htmlPresenter.Title?.Text,
        xmlDocId);
    }

    /// <summary>
    /// A null URL opens the presenter's own element in the editor; otherwise the link is resolved,
    /// and a link that does not resolve is ignored.
    /// </summary>
    private void Navigate([NotNull] QuickDocNavigationArgs args,
      [NotNull] RiderQuickDocNavigationContext context)
    {
      using var readLockCookie = ReadLockCookie.Create();
      using var compilationContext =
        CompilationContextCookie.GetOrCreate(context.Document.GetContext(mySolution));
      if (args.Url == null)
      {
        context.Presenter.OpenInEditor("");
      }
      else
      {
        var xmlDocId = XmlDocHtmlPresenter.UriToXmlDocId(args.Url);
        var presenter = context.Presenter.Resolve(xmlDocId);
        if (presenter == null)
          return;

        presenter.OpenInEditor("");
      }
    }

    private void SaveQuickDocNavigationContext([NotNull] RiderQuickDocNavigationContext context)
    {
      myLastQuickDocNavigationContext = context;
    }

    public bool IsDocumentationSuppressed([NotNull] IDataContext context)

    {
      // True as soon as any suppressor objects; with no suppressors registered, documentation is
      // never suppressed.
      return myQuickDocSuppressors.Any(suppressor => suppressor.ShouldSuppressDocumentation(context));
    }
  }
}

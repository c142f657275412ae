/*
 * Answers the IDE frontend's URL-resolution protocol. It resolves a requested URL path against the
 * endpoint trees of every registered endpoints provider, and it publishes each provider's
 * endpoints per project into the protocol's Endpoints map. It also opens quick-documentation
 * sessions for the method at a given document position. Nothing is subscribed until the frontend
 * calls InitializeIfNecessary, which gives each provider a signal feeding a 300 ms grouping event,
 * subscribes to change notifications and returns a first snapshot. After that, a change fires the
 * affected providers' signals, and the grouping event runs UpdateEndpoints, which recomputes that
 * provider's infos in an interruptible read and rewrites its entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.DataContext;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.DataContext;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.ApplicationUrls;
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider;
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints;
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.RouteSources;
using JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetMinimalApis;
using JetBrains.MelbeTra.Feature.Services.Web.Endpoints.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.QuickDoc;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.DataFlow;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Microservices
{
  /// <summary>
  /// Built by the solution component container, which supplies the services below and every
  /// registered implementation of the two provider interfaces.
  /// </summary>
  [SolutionComponent]
  public class RiderUrlResolver
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IShellLocks myShellLocks;
    private readonly IPsiServices myPsiServices;
    private readonly ChangeManager myChangeManager;
    private readonly SynchronizationPoints mySynchronizationPoints;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly IIconHost myIconHost;
    private readonly QuickDocHost myQuickDocHost;
    private readonly IApplicationUrlsProvider[] myHttpRootsProviders;
    private readonly IEndpointsProvider[] myEndpointsProviders;
    private readonly RdUrlResolver myRdUrlResolver;
    private readonly ILogger myLogger = Logger.GetLogger<RiderUrlResolver>();
    /// <summary>
    /// Maps a provider name to the signal that schedules its refresh. It is filled only by
    /// InitializeAndSubscribe, so the lookups in UpdateEndpoints and OnChangeFromChangeManager rely
    /// on that call having run.
    /// </summary>
    private readonly Dictionary<string, ISimpleSignal> mySignals = new Dictionary<string, ISimpleSignal>();
    /// <summary>
    /// Makes InitializeAndSubscribe do its subscription work once. It is set only after the first
    /// snapshot has been built.
    /// </summary>
    private bool myIsInitialized;
    /// <summary>
    /// Each Next() ends the previous lifetime, so starting a documentation session ends any session
    /// still running.
    /// </summary>
    private readonly SequentialLifetimes myDocumentationLifetimes;

    public RiderUrlResolver(
      Lifetime lifetime,
      ISolution solution,
      IShellLocks shellLocks,
      IPsiServices psiServices,
      ChangeManager changeManager,
      SynchronizationPoints synchronizationPoints,
      ProjectModelViewHost projectModelViewHost,
      IIconHost iconHost,
      QuickDocHost quickDocHost,
      IEnumerable<IApplicationUrlsProvider> httpRootsProviders,
      IEnumerable<IEndpointsProvider> endpointsProviders)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myShellLocks = shellLocks;
      myPsiServices = psiServices;
      myChangeManager = changeManager;
      mySynchronizationPoints = synchronizationPoints;
      myProjectModelViewHost = projectModelViewHost;
      myIconHost = iconHost;
      myQuickDocHost = quickDocHost;
      // The providers are materialized once, so every later enumeration sees the same set in the
      // same order.
      myHttpRootsProviders = httpRootsProviders.ToArray();
      myEndpointsProviders = endpointsProviders.ToArray();

      myRdUrlResolver = solution.GetProtocolSolution().GetRdUrlResolver();
      // ResolveUrl runs synchronously inside the handler, and its array is wrapped in an already
      // completed task.
      myRdUrlResolver.ResolveUrl.SetRdTask(
        (_, arg) => RdTask.Successful(ResolveUrl(arg)));

      myDocumentationLifetimes = new SequentialLifetimes(myLifetime);
      myRdUrlResolver.StartDocumentationSession.Set((lt, pos) => StartDocumentationSession(lt, pos));
      // Calls after the first one get null, because InitializeAndSubscribe returns null once
      // myIsInitialized is set.
      myRdUrlResolver.InitializeIfNecessary.SetRdTask((_, _) => RdTask.Successful(InitializeAndSubscribe()));

      mySignals.Clear();
      var reasons = new Reasons<string>("EndpointsProviders", myLogger);
      foreach (var endpointsProvider in myEndpointsProviders)
      {
        // For each period in which a provider reports not up to date, a reason lives on that
        // period's lifetime. The Guid keeps names distinct across periods. For example, if A is
        // false the reasons are non-empty and IsUpToDate is false; once A and every other provider
        // are true, AreEmpty becomes true.
        endpointsProvider.IsUpToDate.WhenFalse(myLifetime,
          lt => reasons.AddReason(lt, $"{endpointsProvider.Name}.UpToDate::{Guid.NewGuid()}"));
      }

      myLogger.Trace("Found providers: {0}",
        myEndpointsProviders.Select(x => x.Name).QuoteListIfNeeded());
      reasons.AreEmpty.ForEachValue(myLifetime, (_, v) =>
        myShellLocks.ExecuteOrQueueEx("Endpoints.IsUpToDate", () => myRdUrlResolver.IsUpToDate.SetValue(v)));
    }

    [CanBeNull]
    private List<RdUrlTargetInfoWithKey> InitializeAndSubscribe()
    {
      if (myIsInitialized)
      {
        myLogger.Trace("Don't initialize: already initialized");
        return null;
      }

      myLogger.Trace("Initializing");

      foreach (var provider in myEndpointsProviders)
      {
        // We create separate signals and event for each provider to run UpdateEndpoints in parallel per provider
        var signal = new SimpleSignal($"{provider.Name}.RiderUrlResolver.UpdateSignal");
        // Coalesces signal fires that fall within 300 ms into a single UpdateEndpoints call for
        // this provider only.
        var evt = myShellLocks.GroupingEvents[Rgc.Guarded].CreateEvent(myLifetime,
          $"{provider.Name}.RiderUrlResolver.UpdateGroupingEvent", TimeSpan.FromMilliseconds(300),
          () => UpdateEndpoints(provider));
        mySynchronizationPoints.CreateSyncPointAndAttachGroupingEvent(myLifetime, evt);
        signal.FlowInto(myLifetime, evt.Incoming);
        mySignals[provider.Name] = signal;
        // Firing right away queues a background refresh in addition to the synchronous snapshot
        // built below.
        signal.Fire();
      }

      // This subscribes only after every provider's signal is in mySignals, because the handler
      // looks signals up by name.
      myChangeManager.Changed2.Advise(myLifetime, OnChangeFromChangeManager);

      var result = new List<RdUrlTargetInfoWithKey>();
      using (myShellLocks.UsingReadLock())
      {
        // Inside the callback, each provider's infos go both into the returned list, keyed by
        // provider and project, and into the protocol map.
        myPsiServices.Files.DoOnCommitedPsi(myLifetime, () =>
        {
          foreach (var endpointsProvider in myEndpointsProviders)
          {
            var infos = GetUrlTargetInfos(endpointsProvider);
            foreach (var infoByProject in infos.GroupBy(x => x.ProjectId))
            {
              var endpointsKey = new RdEndpointsKey(endpointsProvider.Name, infoByProject.Key);
              result.AddRange(infoByProject.Select(x => new RdUrlTargetInfoWithKey(endpointsKey, x)));
            }

            UpdateEndpointsFromProvider(endpointsProvider, infos);
          }
        });
      }

      myIsInitialized = true;
      return result;
    }

    /// <summary>
    /// Concatenates the URLs from every application-URLs provider in provider order and keeps
    /// duplicates. A null project gives two empty lists.
    /// </summary>
    private (IReadOnlyCollection<string> resultingUrls, IReadOnlyCollection<string> resultingUrlsWithoutDefaultPorts)
      GetHttpRoots(
        [CanBeNull] IProject project)
    {
      var resultingUrls = new List<string>();
      var resultingUrlsWithoutDefaultPorts = new List<string>();
      if (project == null)
        return (EmptyList<string>.Instance, EmptyList<string>.Instance);

      foreach (var rootProvider in myHttpRootsProviders)
      {
        var (_, urls, urlsWithoutDefaultPort) = rootProvider.GetApplicationUrls(project);
        resultingUrls.AddRange(urls);
        resultingUrlsWithoutDefaultPorts.AddRange(urlsWithoutDefaultPort);
      }

      return (resultingUrls, resultingUrlsWithoutDefaultPorts);
    }

    private void UpdateEndpoints(IEndpointsProvider endpointsProvider)
    {
      using (myShellLocks.UsingReadLock())
      {
        myPsiServices.Files.DoOnCommitedPsi(myLifetime, () =>
        {
          // This lifetime holds a reason on the sync point named after this type, so the point
          // reports pending work until the activity finishes or is cancelled.
          var iraLifetimeDefinition = Lifetime.Define(myLifetime);
          mySynchronizationPoints.GetOrCreateSyncPoint(GetType().Name)
            .AddReason(iraLifetimeDefinition.Lifetime,
              $"UpdateEndpoints.{endpointsProvider.Name}.{Guid.NewGuid().ToString()}");

          IList<RdUrlTargetInfo> urlTargetInfos = EmptyList<RdUrlTargetInfo>.Instance;
          // On success the new infos are published. If the activity is cancelled, the provider's
          // signal is fired again so the grouping event retries later. In either case the lifetime
          // is terminated, which drops the reason.
          var ira = new InterruptableReadActivityThe(iraLifetimeDefinition.Lifetime, myShellLocks)
          {
            FuncRun = () => { urlTargetInfos = GetUrlTargetInfos(endpointsProvider); },
            FuncCompleted = () => { UpdateEndpointsFromProvider(endpointsProvider, urlTargetInfos); },
            FuncCancelled = () => mySignals[endpointsProvider.Name].Fire(),
            FuncCompletedOrCancelled = _ => iraLifetimeDefinition.Terminate()
          };

          // Runs asynchronously when allowed and otherwise synchronously through DoSynch. If the
          // async lifetime ends, the activity lifetime ends with it.
          myShellLocks.Dispatcher.ExecuteAsyncIfAllowedOrSync(iraLifetimeDefinition.Lifetime, asyncLifetime =>
          {
            asyncLifetime.OnTermination(() => iraLifetimeDefinition.Terminate());
            ira.DoStart();
          }, () => ira.DoSynch());
        });
      }
    }

    /// <summary>
    /// Sets a universal compilation context only if none is set. Endpoints whose source coordinates
    /// cannot be found are dropped by WhereNotNull.
    /// </summary>
    private List<RdUrlTargetInfo> GetUrlTargetInfos(IEndpointsProvider endpointsProvider)
    {
      using var _ = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
      return endpointsProvider.GetEndpointsTreeRoots().SelectMany(x => x.GetAllEndpoints())
        .Select(BuildUrlTargetInfo)
        .WhereNotNull()
        .ToList();
    }

    /// <summary>
    /// Replaces this provider's entries project by project. Keys that existed before but get no
    /// infos now are set to an empty list rather than removed. For example, with keys (P,1) and
    /// (P,2) and infos only for project 1, (P,1) is replaced and (P,2) becomes []. Because
    /// interruption is checked per group, groups written earlier stay written.
    /// </summary>
    private void UpdateEndpointsFromProvider(IEndpointsProvider endpointsProvider, IList<RdUrlTargetInfo> infos)
    {
      var toRemove = new HashSet<RdEndpointsKey>(myRdUrlResolver.Endpoints.Keys.Where(x => x.Provider == endpointsProvider.Name));
      foreach (var groupedByProject in infos.GroupBy(x => x.ProjectId))
      {
        Interruption.Current.CheckAndThrow();
        var key = new RdEndpointsKey(endpointsProvider.Name, groupedByProject.Key);
        var list = groupedByProject.ToList();
        myRdUrlResolver.Endpoints[key] = list;
        myLogger.Trace("Provider {0}, got {1} endpoints in project with id {2}", endpointsProvider.Name,
          list.Count, groupedByProject.Key);
        toRemove.Remove(key);
      }

      foreach (var notUpdated in toRemove)
      {
        myLogger.Trace("Provider {0}, clearing endpoints in project {1}", endpointsProvider.Name,
          notUpdated.ProjectId);
        myRdUrlResolver.Endpoints[notUpdated] = [];
      }
    }

    /// <summary>
    /// Returns null when no method declaration is found at the range. Otherwise it builds a data
    /// context holding the declared element, the solution and the document, and returns the
    /// quick-doc session's result.
    /// </summary>
    private async Task<int?> StartDocumentationSession(Lifetime lt, RdDocumentPosition rdDocumentPosition)
    {
      // The session ends when either the caller's lifetime ends or the next session starts.
      var sessionLifetime = myDocumentationLifetimes.Next().Intersect(lt);
      var dataContext = await sessionLifetime.StartBackgroundInterruptableRead(() =>
      {
        var document = FindDocument(rdDocumentPosition);
        var declaredElement = FindTargetDeclaredElement(document, rdDocumentPosition);
        if (declaredElement == null)
          return null;

        var dataRule = DataRules
          .AddRule("EndpointsViewer::QuickDocSessionContext", PsiDataConstants.DECLARED_ELEMENTS,
            declaredElement.ToDeclaredElementsDataConstant())
          .AddRule("EndpointsViewer::QuickDocSessionContext", ProjectModelDataConstants.SOLUTION,
            declaredElement.GetSolution()).AddRule("EndpointsViewer::QuickDocSessionContext",
            DocumentModelDataConstants.DOCUMENT, document);
        return mySolution.GetComponent<DataContexts>().CreateWithDataRules(lt, dataRule);
      });
      if (dataContext == null)
        return null;

      return await myQuickDocHost.ExecuteSessionOnBackgroundAsync(sessionLifetime, dataContext);
    }

    [CanBeNull]
    private IDocument FindDocument(RdDocumentPosition rdDocumentPosition)
    {
      // Null when the file id does not resolve to a project file.
      return myProjectModelViewHost.GetItemById<IProjectFile>(rdDocumentPosition.FileId)?.GetDocument();
    }

    [CanBeNull]
    private IDeclaredElement FindTargetDeclaredElement(IDocument document, RdDocumentPosition rdDocumentPosition)
    {
      var psi = myProjectModelViewHost.GetItemById<IProjectFile>(rdDocumentPosition.FileId)?.ToSourceFile();
      if (psi == null)
        return null;

      var docRange = new DocumentRange(document, new TextRange(rdDocumentPosition.StartOffset, rdDocumentPosition.EndOffset));
      foreach (var file in psi.EnumerateDominantPsiFiles())
      {
        if (file.GetDocumentRange().Contains(ref docRange))
        {
          var treeRange = file.Translate(docRange);
          foreach (var node in file.FindNodesAt(treeRange))
          {
            if (node is IMethodDeclaration methodDeclaration)
              return methodDeclaration.DeclaredElement;
          }
        }
      }

      return null;
    }

    private void OnChangeFromChangeManager(ChangeEventArgs changeEventArgs)
    {
      // Only providers named in endpoint-tree changes are refreshed, each once because of
      // Distinct.
      var providers = changeEventArgs.ChangeMap.GetChanges<EndpointsTreeChange>().Select(x => x.ProviderName).Distinct()
        .ToArray();
      var applicationUrlsChanges = changeEventArgs.ChangeMap.GetChanges<ApplicationUrlsChange>().Any();
      if (applicationUrlsChanges)
      {
        // Application URLs can affect all Urls
        providers = myEndpointsProviders.Select(x => x.Name).ToArray();
      }

      // Each name must match a provider registered during initialization, because mySignals is
      // indexed directly.
      foreach (var providerName in providers)
      {
        mySignals[providerName].Fire();
      }
    }

    /// <summary>
    /// Holds the read lock for the whole search and concatenates the matches from every provider's
    /// roots.
    /// </summary>
    private RdUrlTargetInfo[] ResolveUrl(RdUrlResolveRequest request)
    {
      using (mySolution.Locks.UsingReadLock())
      {
        using var _ = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
        return myEndpointsProviders.SelectMany(x => x.GetEndpointsTreeRoots())
          .SelectMany(root => FindMatchedNodes(root, request))
          .WhereNotNull()
          .ToArray();
      }
    }

    /// <summary>
    /// Leading empty exact segments and undefined segments are ignored, and each remaining segment
    /// narrows the node set by relaxed matching. For example, segments "", "api", "users" give two
    /// rounds and an index of 2, which is passed to BuildSegmentDeclarationOccurrences. Once the
    /// set is empty, the result is empty.
    /// </summary>
    private List<RdUrlTargetInfo> FindMatchedNodes(IEndpointsTreeNode root, RdUrlResolveRequest request)
    {
      var nodes = new List<IEndpointsTreeNode> { root };
      var nameOccurrenceIndex = 0;
      foreach (var segment in request.Path.Segments.SkipWhile(x => x is RdExactUrlPathSegment { Value: "" })
                 .Where(x => x is not RdUndefinedUrlPathSegment))
      {
        var uriSegments = UrlPathUtil.ToUrlPathSegment(segment);
        nodes = nodes.SelectMany(node => node.FindMatchedNodes(new UrlPath().AddSegment(uriSegments),
            UrlPathMatchingMode.Relaxed))
          .ToList();
        nameOccurrenceIndex++;
      }

      var list = new List<RdUrlTargetInfo>();
      // Deduplicates occurrences reached through several nodes or endpoints with the comparer's
      // notion of equality, so each target appears once.
      var set = new HashSet<IOccurrence>(OccurrenceEqualityComparer.Instance);

      foreach (var endpoint in nodes.SelectMany(x => x.GetAllEndpoints()))
      {
        foreach (var occurrence in endpoint.BuildSegmentDeclarationOccurrences(nameOccurrenceIndex))
        {
          if (set.Add(occurrence))
          {
            list.Add(BuildUrlTargetInfo(endpoint, occurrence));
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Checks for interruption once per endpoint so that long enumerations can be cancelled. Only
    /// endpoints with a source file and a valid range produce an info.
    /// </summary>
    [CanBeNull]
    private RdUrlTargetInfo BuildUrlTargetInfo(IEndpoint endpoint)
    {
      Interruption.Current.CheckAndThrow();
      var (psiSourceFile, documentRange) = GetEndpointCoordinates(endpoint);
      if (psiSourceFile != null && documentRange.IsValid())
      {
        return BuildUrlTargetInfo(endpoint, psiSourceFile.ToProjectFile(), documentRange.TextRange);
      }

      return null;
    }

    /// <summary>
    /// MVC endpoints are located by the first declaration of their action method, and minimal-API
    /// endpoints by their declaration node. Any other endpoint gets an invalid range, which leads
    /// to a null info.
    /// </summary>
    private (IPsiSourceFile psiSourceFile, DocumentRange documentRange) GetEndpointCoordinates(IEndpoint endpoint)
    {
      switch (endpoint)
      {
        case AspNetHttpEndpoint eMvc:
        {
          if (eMvc.ActionMethod != null)
          {
            var firstDeclaration = eMvc.ActionMethod.GetDeclarations().FirstOrDefault();
            return (firstDeclaration?.GetSourceFile(), firstDeclaration.GetDocumentRange());
          }

          break;
        }
      }

      if (endpoint is IAspNetMinimalApiEndpoint eMinimal)
      {
        var origin = eMinimal.Declaration.DeclarationNode;
        return (origin?.GetSourceFile(), origin.GetDocumentRange());
      }

      return (psiSourceFile: null, documentRange: DocumentRange.InvalidRange);
    }

    /// <summary>
    /// The project element comes from the occurrence's envoy and is used only while it is still
    /// valid.
    /// </summary>
    [CanBeNull]
    private RdUrlTargetInfo BuildUrlTargetInfo(IEndpoint endpoint, [CanBeNull] IOccurrence occurrence)
    {
      var projectElement = occurrence.GetProjectModelElementEnvoy()?.GetValidProjectElement();
      var textRange = occurrence.GetTextRange();
      return BuildUrlTargetInfo(endpoint, projectElement, textRange);
    }

    /// <summary>
    /// Returns null when there is no project element or the endpoint builds no path. The position
    /// uses the given range, while the project id and absolute URLs come from the endpoint's
    /// containing project.
    /// </summary>
    [CanBeNull]
    private RdUrlTargetInfo BuildUrlTargetInfo(IEndpoint endpoint, [CanBeNull] IProjectModelElement projectElement,
      TextRange textRange)
    {
      var urlPath = endpoint.BuildUrlPath();
      var path = urlPath?.ToRdUrlPath();
      if (projectElement is null || path is null)
        return null;

      var (start, end) = textRange;
      var position = new RdDocumentPosition(myProjectModelViewHost.GetIdByProjectModelElement(projectElement), start,
        end);
      var (absoluteUrls, absoluteUrlsWithoutDefaultPort) =
        GetHttpRoots(endpoint.PsiModule.ContainingProjectModule as IProject);
      var verbs = endpoint.GetVerbs();
      // Any verb in the list clears it completely, so a list of GET and Any is sent as empty.
      if (verbs.Any(x => x == HttpVerb.Any()))
      {
        verbs = EmptyList<HttpVerb>.Instance; // Don't show Any verb, since it's like "*"
      }

      return new RdUrlTargetInfo(
        myProjectModelViewHost.GetIdByProjectModelElement(endpoint.PsiModule.ContainingProjectModule),
        path,
        verbs.Select(x => x.ToString()).ToList(),
        myIconHost.Transform(endpoint.GetIcon()),
        position,
        endpoint.GetSourceText(),
        endpoint.GetQueryParameters().Select(BuildRdQueryParameter).ToList(),
        absoluteUrls.ToList(),
        absoluteUrlsWithoutDefaultPort.ToList()
      );
    }

    /// <summary>
    /// A parameter gets a position only when it has a navigation range. NotNull asserts that the
    /// range's document maps to a project file.
    /// </summary>
    private RdUrlQueryParameter BuildRdQueryParameter(IEndpointQueryParameter arg)
    {
      var documentRange = arg.NavigationRange;
      return new RdUrlQueryParameter(arg.Name, documentRange == null
        ? null
        : new RdDocumentPosition(
          myProjectModelViewHost.GetIdByItem(documentRange.Value.Document
            .GetPsiSourceFile(mySolution)
            .ToProjectFile().NotNull()),
          documentRange.Value.StartOffset.Offset, documentRange.Value.EndOffset.Offset));
    }
  }
}

/*
 * Serves the frontend's semantic search model in two ways: it answers search-item queries by
 * resolving class or method names against the solution's symbol scope, and it keeps the frontend's
 * index in step with cache events. The constructor wires two model handlers and queues
 * PrepareSemanticCaches to run after the solution loads. That method starts the cache events
 * channel and then loops in ProcessEvents, which forwards each batch of add/remove events to the
 * model's UpdateIndex and then to the events counter. Query results go through GotoHost, which
 * records each popup item under the query's name and turns it into a lookup item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache.CacheEventsCounter;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Backend.Features.Goto;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Extension;
using Unit = JetBrains.Core.Unit;

namespace JetBrains.Rider.Backend.Features.Search.Semantic
{
  [SolutionComponent]
  public class SemanticSearchHost
  {
    [NotNull] private readonly SemanticSearchModel mySemanticSearchModel;
    private readonly Lifetime myLifetime;
    private readonly IPsiServices myPsiServices;
    private readonly GotoHost myGotoHost;
    private readonly OccurrencePresentationManager myOccurrencePresentationManager;
    private readonly ISolution mySolution;
    private readonly ICacheEventsChannelService myCacheEventsService;
    private readonly ICacheEventsCounter myCacheEventsCounter;

    public SemanticSearchHost(
      [NotNull] SolutionModel solutionModel,
      Lifetime lifetime,
      IPsiFiles psiFiles,
      ICacheEventsChannelService cacheEventsService,
      ICacheEventsCounter counter,
      IPsiServices psiServices,
      [NotNull] GotoHost gotoHost,
      ISolution solution,
      ISolutionLoadTasksScheduler solutionLoadScheduler)
    {
      myLifetime = lifetime;
      myGotoHost = gotoHost;
      mySolution = solution;
      myPsiServices = psiServices;
      myCacheEventsService = cacheEventsService;
      myCacheEventsCounter = counter;

      mySemanticSearchModel = solutionModel.GetCurrentSolution().GetSemanticSearchModel();

      myOccurrencePresentationManager = OccurrencePresentationManager.Instance;
      // Cache preparation is deferred to a low-priority background task after the solution has
      // loaded, so the event loop is not started from the constructor.
      solutionLoadScheduler.EnqueueTask(new SolutionLoadTask(
        GetType(), SolutionLoadTaskKinds.AfterSolutionLoadedBackgroundLowPriority, PrepareSemanticCaches
      ));

      // Each query set is evaluated inside CommitWithRetryBackgroundRead, so symbol lookups run on
      // committed PSI under a background read. The results of all queries are flattened into one
      // list, and a query of any type other than Class or Symbol throws.
      mySemanticSearchModel.GetSearchItems.SetAsync(async (lt, parameters) =>
        await psiFiles.CommitWithRetryBackgroundRead(lt, () => parameters.Queries
          .SelectMany(query =>
          {
            switch (query.Type)
            {
              case SearchItemType.Class:
                return GetClassMenuItems(query);
              case SearchItemType.Symbol:
                return GetSymbolMenuItems(query);
              default:
                throw new ArgumentOutOfRangeException("Incorrect SearchItemType query type");
            }
          })
          .ToList()));

      mySemanticSearchModel.UpdatePersistedEventsCount.SetAsync((lt, parameters) =>
      {
        // The frontend reports events it has persisted, so their count is subtracted from the
        // counter for the matching cache type; e.g. a Symbol report with Count 5 calls
        // Update(Symbols, -5).
        myCacheEventsCounter.Update(parameters.Type.ToCacheType(), -parameters.Count);

        return Task.FromResult(Unit.Instance);
      });
    }

    private SearchItemData RegisterInHostAndReturnLookupItem(string frontendName, JetPopupMenuItem item)
    {
      // The item is registered with GotoHost under the full query name before the lookup item is
      // created from it.
      myGotoHost.CreateSemanticModelItem(frontendName, item);
      return myGotoHost.CreateLookupItem(item);
    }

    private IEnumerable<SearchItemData> GetClassMenuItems(SearchItemQuery query)
    {
      // Library symbols are left out of the scope via LibrarySymbolScope.NONE.
      var symbolScope = myPsiServices.Symbols.GetSymbolScope(LibrarySymbolScope.NONE, true);
      // Everything up to and including the first dot is dropped: "X.N.C" gives "N.C". A name with
      // no dot is kept whole, because IndexOf returns -1 and Substring(0) returns the full string.
      var lastDotIndex = query.Name.IndexOf('.');
      var className = query.Name.Substring(lastDotIndex + 1);
      // Each type element matching the CLR name becomes a popup item described by the occurrence
      // presentation manager. The sequence is lazy, so registration in GotoHost happens only when
      // the caller enumerates it.
      return symbolScope
        .GetTypeElementsByCLRName(className)
        .Select(element =>
        {
          var descriptor = new SimpleMenuItem();
          var occurence = new DeclaredElementOccurrence(element);
          myOccurrencePresentationManager.DescribeOccurrence(descriptor, occurence);
          return new JetPopupMenuItem(occurence, descriptor);
        })
        .Select(it => RegisterInHostAndReturnLookupItem(query.Name, it));
    }

    private IEnumerable<SearchItemData> GetSymbolMenuItems(SearchItemQuery query)
    {
      // The same first-dot stripping is applied, and then the remainder is split at its last dot:
      // "X.N.C.M" becomes "N.C.M", which gives symbol name "M" and type name "N.C".
      var lastDotIndex = query.Name.IndexOf('.');
      var className = query.Name.Substring(lastDotIndex + 1);

      var symbolName = className.SubstringAfterLast(".");
      var classFQN = className.SubstringBeforeLast(".");

      // Only methods of the matched types whose short name equals the symbol name are returned; no
      // other member kinds are searched.
      return myPsiServices.Symbols
        .GetSymbolScope(LibrarySymbolScope.NONE, true)
        .GetTypeElementsByCLRName(classFQN)
        .SelectMany(element => element.Methods
          .Where(member => member.ShortName == symbolName)
          .Select(method =>
          {
            var descriptor = new SimpleMenuItem();
            var occurrence = new DeclaredElementOccurrence(method);
            myOccurrencePresentationManager.DescribeOccurrence(descriptor, occurrence);
            return new JetPopupMenuItem(occurrence, descriptor);
          }))
        .Select(it => RegisterInHostAndReturnLookupItem(query.Name, it));
    }

    /// <summary>
    /// Because this is async void, the scheduler's call returns at the first await. The channel has
    /// to be started before ProcessEvents begins reading from it.
    /// </summary>
    private async void PrepareSemanticCaches()
    {
      await myCacheEventsService.Start(myLifetime);
      await ProcessEvents();
    }
    
    /// <summary>
    /// Returns null when the matching cache component is not present in the solution; any other
    /// cache type throws.
    /// </summary>
    [CanBeNull]
    public SemanticSearchCacheBase GetCache(CacheType cacheType)
    {
      switch (cacheType)
      {
        case CacheType.Classes:
          return mySolution.TryGetComponent<SemanticSearchClassesCache>();
        case CacheType.Symbols:
          return mySolution.TryGetComponent<SemanticSearchSymbolsCache>();
        default:
          throw new ArgumentOutOfRangeException(
            nameof(cacheType), cacheType, $"Cache type {cacheType} is not supported");
      }
    }

    private async Task ProcessEvents()
    {
      // Loops while ReadChannel reports data for the lifetime. Each batch is taken and cleared in
      // one call and sent to the frontend's UpdateIndex, and only after that call completes is it
      // added to the counter.
      while (await myCacheEventsService.ReadChannel(myLifetime))
      {
        var events = myCacheEventsService.GetAndClearEvents();
        await mySemanticSearchModel.UpdateIndex.Start(myLifetime, Utils.GetUpdateIndexParameters(events));
        myCacheEventsCounter.UpdateAll(events);
      }
    }
  }

  public static class Utils
  {
    public static UpdateIndexType GetUpdateIndexType(EventType updateType)
    {
      switch (updateType)
      {
        case EventType.Add:
          return UpdateIndexType.Add;
        case EventType.Remove:
          return UpdateIndexType.Remove;
        default:
          throw new ArgumentOutOfRangeException(
            nameof(updateType), updateType, "Unsupported update type");
      }
    }

    /// <summary>
    /// Events are mapped in order, one UpdateIndexEvent per CacheEvent keeping its Id; an event
    /// type other than Add or Remove throws.
    /// </summary>
    public static UpdateIndexParameters GetUpdateIndexParameters(IList<CacheEvent> events)
    {
      return new UpdateIndexParameters(events
        .Select(e => new UpdateIndexEvent(GetUpdateIndexType(e.Type), e.Id))
        .ToList());
    }

    /// <summary>
    /// ToCacheType and ToSearchItemType are inverse mappings: Class pairs with Classes, and Symbol
    /// pairs with Symbols.
    /// </summary>
    public static CacheType ToCacheType(this SearchItemType searchItemType)
    {
      switch (searchItemType)
      {
        case SearchItemType.Class:
          return CacheType.Classes;
        case SearchItemType.Symbol:
          return CacheType.Symbols;
        default:
          throw new ArgumentOutOfRangeException(
            nameof(searchItemType), searchItemType, "Unsupported item type");
      }
    }

    public static SearchItemType ToSearchItemType(this CacheType cacheType)
    {
      switch (cacheType)
      {
        case CacheType.Classes:
          return SearchItemType.Class;
        case CacheType.Symbols:
          return SearchItemType.Symbol;
        default:
          throw new ArgumentOutOfRangeException(
            "CacheType", cacheType, "Unsupported cache type");
      }
    }
  }
}

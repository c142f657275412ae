/*
 * Connects gutter marks in the markup models to the frontend. For each markup adapter, the manager
 * looks up the adapter's gutter-mark action, tooltip and hover extensions, then subscribes click,
 * hover and tooltip handlers for the adapter's lifetime. A hover request starts a lifetime for
 * that gutter mark and passes it to the mark's hover handler; the lifetime ends when the popup is
 * removed. Tooltips use the mark's own text when there is one, and otherwise a tooltip calculation
 * activity. A shell component also sets how the popup menu of occurrences behind a gutter mark is
 * presented.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Tooltips;
using JetBrains.MelbeTra.Daemon.Specific.InheritedGutterMark;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Contexts;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Host.Features.HighlighterRegistries;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Utils;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDependencies;
using JetBrains.Rider.Framework;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterTypes.GutterMarks
{
  /// <summary>
  /// Handles hover events for one markup adapter and tracks which gutter marks have an active hover
  /// lifetime.
  /// </summary>
  class RiderGutterMarkHoverHandler
  {
    readonly IShellLocks myLocks;
    readonly Lifetime myLifetime;
    readonly ILogger myLogger;
    private readonly IRiderMarkupModelAdapter myMarkupAdapter;
    readonly GutterMarkInfoExtractor myGutterMarkInfoExtractor;


    /// <summary>
    /// Pairs a gutter id with the lifetime definition handed to its hover handler. The same id can
    /// appear more than once if tooltips are requested again before the popup is removed.
    /// </summary>
    FrugalLocalList<Pair<long, LifetimeDefinition>> myGutterMarkHoverHandlers;

    public RiderGutterMarkHoverHandler(Lifetime lifetime,
      [NotNull] ILogger logger,
    [NotNull] ISolution solution,
      [NotNull] IRiderMarkupModelAdapter markupAdapter,
      [NotNull] GutterMarkInfoExtractor gutterMarkInfoExtractor
    )
    {
      myLocks = solution.Locks;
      myLifetime = lifetime;
      myLogger = logger;
      myMarkupAdapter = markupAdapter;
      myGutterMarkInfoExtractor = gutterMarkInfoExtractor;
    }

    public void Hover(RdGutterHoverRequest req)
    {
      // Must be called under the reentrancy guard. The read lock covers the highlighter and
      // gutter-mark info lookups.
      myLocks.ReentrancyGuard.AssertGuarded();
      using (ReadLockCookie.Create())
      {
        var gutterId = req.GutterId;
        switch (req.EventType)
        {
          case HoverEventType.TooltipRequested:
          {
            // The id may refer to a highlighter that was already removed; that case is logged and
            // ignored.
            var highlighter = myMarkupAdapter.GetHighlighter(gutterId);

            if (highlighter == null)
            {
              myLogger.Error("Requiring a popup for removed GutterMarkType.");
              return;
            }
            var gutterMarkInfo = myGutterMarkInfoExtractor.ExtractGutterMarkInfo(highlighter);
            if (gutterMarkInfo == null)
              return;

            var hhandler = gutterMarkInfo.GetHoverHandler();
            if (hhandler == null)
              return;

            // The hover lifetime is nested in the adapter's lifetime, so it also ends if the
            // adapter goes away without a PopupRemoved event.
            var ld = Lifetime.Define(myLifetime, gutterId + " gutter hover lifetime");
            hhandler.OnHover(ld.Lifetime);
            myGutterMarkHoverHandlers.Add(new Pair<long, LifetimeDefinition>(gutterId, ld));
            break;
          }
          case HoverEventType.PopupRemoved:
            // The gutter id is passed to the callback as state. Each entry with that id has its
            // lifetime terminated and returns false; entries for other ids return true.
            myGutterMarkHoverHandlers.Filter(gutterId, (itemId, a) =>
            {
              if (a.First != itemId)
                return true;
              a.Second.Terminate();
              return false;
            });

            break;
          default:
            // Any other event type throws.
            throw new Exception(string.Format("Unknwon HoverEventType:{0}", req.EventType));
        }

      }

    }
  }


  [SolutionComponent]
  public class RiderGutterMarkManager
  {
    /// <summary>
    /// Keys of the extensions fetched from each markup adapter; handlers are wired only when all
    /// three are found.
    /// </summary>
    private static readonly Key<GutterMarkActionModel> GUTTER_MARK_ACTION_MODEL_KEY =
      new Key<GutterMarkActionModel>("GUTTER_MARK_ACTION_MODEL_KEY");

    private static readonly Key<TooltipProviderModel> GUTTER_MARK_TOOLTIPS_KEY =
      new Key<TooltipProviderModel>("GUTTER_MARK_TOOLTIPS_KEY");

    private static readonly Key<GutterMarkHoverModel> GUTTER_MARK_HOVER_MODEL_KEY =
      new Key<GutterMarkHoverModel>("GUTTER_MARK_HOVER_MODEL_KEY");

    private readonly ILogger myLogger;
    private readonly BulbMenuComponent myBulMenuComponent;
    private readonly GutterMarkInfoExtractor myGutterMarkInfoExtractor;
    private readonly ISolution mySolution;
    private readonly IShellLocks myLocks;

    public RiderGutterMarkManager(
      ILogger logger,
      Lifetime lifetime,
      RiderMarkupHost markupHost,
      BulbMenuComponent bulMenuComponent,
      GutterMarkInfoExtractor gutterMarkInfoExtractor, ISolution solution, IShellLocks locks)
    {
      myLogger = logger;
      myBulMenuComponent = bulMenuComponent;
      myGutterMarkInfoExtractor = gutterMarkInfoExtractor;
      mySolution = solution;
      myLocks = locks;

      // View calls CreateGutterMarkHandlers for each adapter, passing a lifetime tied to that
      // adapter. All subscriptions made there end with that lifetime.
      markupHost.MarkupAdapters.View(lifetime, CreateGutterMarkHandlers);
    }

    private void CreateGutterMarkHandlers(Lifetime lifetime, IRiderMarkupModelAdapter adapter)
    {
      var gutterMarkActionModel = adapter.GetExtension(GUTTER_MARK_ACTION_MODEL_KEY);
      var tooltipsModel = adapter.GetExtension(GUTTER_MARK_TOOLTIPS_KEY);
      // If either extension is missing, no handlers are attached for this adapter.
      if (gutterMarkActionModel == null || tooltipsModel == null)
      {
        myLogger.Error("Gutter marks markup model extensions {0} weren't found!", GUTTER_MARK_ACTION_MODEL_KEY);
        return;
      }


      var gutterMarkHoverModel = adapter.GetExtension(GUTTER_MARK_HOVER_MODEL_KEY);
      if (gutterMarkHoverModel == null)
      {
        myLogger.Error("Gutter marks рщмук model extensions {0} weren't found!", GUTTER_MARK_HOVER_MODEL_KEY);
        return;
      }

      // The click handler is built for this adapter alone, and its subscription ends with the
      // adapter's lifetime.
      var riderGutterMarkClickHandler = new RiderGutterMarkClickHandler(lifetime, myLogger, mySolution, adapter,
        myGutterMarkInfoExtractor, myBulMenuComponent);
      gutterMarkActionModel.LeftClick.Advise(lifetime, riderGutterMarkClickHandler.GutterClicked);


      var gutterMarkHoverHandler = new RiderGutterMarkHoverHandler(lifetime, myLogger, mySolution,
        adapter, myGutterMarkInfoExtractor);
      gutterMarkHoverModel.Hover.Advise(lifetime, gutterMarkHoverHandler.Hover);

 
      // Tooltip requests resolve under a read lock. A highlighter that no longer exists yields a
      // tooltip with null text. A mark with gutter-mark info yields its rich text as plain text,
      // or null if it has none. Anything else falls back to a calculation activity, which is
      // started here and whose result task is returned.
      tooltipsModel.GetTooltip.SetAsync((requestLifetime, id) =>
      {
        return myLocks.ExecuteWithReadLock(() =>
        {
          var highlighter = adapter.GetHighlighter(id);
          if (highlighter == null)
            return RdTask.Successful(new StringTooltipModel(null) as TooltipModel);

          var gutterMarkInfo = myGutterMarkInfoExtractor.ExtractGutterMarkInfo(highlighter);
          if (gutterMarkInfo != null)
            return RdTask.Successful(new StringTooltipModel(gutterMarkInfo.RichText?.Text) as TooltipModel);
          var callableMarkActivity = new RiderTooltipCalculationActivity(mySolution, myLogger, requestLifetime,
            id, null, adapter);
          callableMarkActivity.DoStart();
          return callableMarkActivity.Result;
        });
      });
    }
  }

  [ShellComponent]
  public class RiderGutterMarkPopupBehaviour : GutterMarkPopupBehaviour
  {
    public override OccurrencePopupMenuOptions GetPopupMenuOptions(IconId iconId, SearchRequest searchRequest, ICollection<IOccurrence> occurrences,
      bool skipMenuIfSingleEnabled)
    {
      // Occurrences in the popup show a short line of text and a relative path.
      var descriptor = new OccurrencePresentationOptions
      {
        TextDisplayStyle = TextDisplayStyle.ShortLineText,
        LocationStyle = GlobalLocationStyle.RelativePath
      };

      // The search descriptor is passed as a factory built from the request and occurrences, not
      // as a ready object.
      return new OccurrencePopupMenuOptions(searchRequest.Title, skipMenuIfSingleEnabled,
        descriptor, null,
        () => new SearchInheritorsDescriptor(searchRequest, occurrences));
    }
  }
}

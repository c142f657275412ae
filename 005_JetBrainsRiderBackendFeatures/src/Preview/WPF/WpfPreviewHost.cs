/*
 * Connects the preview controller and settings to the protocol WpfPreviewModel. The enabled
 * setting and the current session id flow into model properties, and the model's
 * ShouldOpenPreviewEditorFor call is answered by the controller. Each added active session becomes
 * a WpfPreview in AvailablePreviews, wired for the session's lifetime. Image, status, markup-error
 * flag and highlighting rectangle flow from session to preview, while clicks and zoom factors flow
 * back from preview to session. Removing a session removes the preview under its id.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Rider.XamlPreviewer.Model;
using JetBrains.Util;
using JetBrains.Platform.RdFramework.Util;

namespace JetBrains.Rider.Backend.Features.Preview.WPF
{
  [SolutionComponent]
  public class WpfPreviewHost
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly WpfPreviewController myWpfPreviewController;
    [NotNull] private readonly WpfPreviewSettingsManager myWpfPreviewSettingsManager;
    [NotNull] private readonly WpfPreviewModel myWpfPreviewModel;

    public WpfPreviewHost(Lifetime lifetime,
      [NotNull] WpfPreviewController wpfPreviewController,
      [NotNull] WpfPreviewSettingsManager wpfPreviewSettingsManager,
      [NotNull] ISolution solution)
    {
      myLifetime = lifetime;
      myWpfPreviewController = wpfPreviewController;
      myWpfPreviewSettingsManager = wpfPreviewSettingsManager;
      // The model is taken from the protocol solution once, at construction.
      myWpfPreviewModel = solution.GetProtocolSolution().GetWpfPreviewModel();

      InitializeSubscriptions();
    }
    
    private void InitializeSubscriptions()
    {
      myWpfPreviewSettingsManager.IsPreviewEnabled.FlowInto(myLifetime, myWpfPreviewModel.PreviewIsEnabled);
      myWpfPreviewController.ActiveSessionDescriptors.AddRemove.Advise(myLifetime, HandleSessionAddRemove);
      myWpfPreviewController.CurrentSessionId.FlowInto(myLifetime, myWpfPreviewModel.ActivePreviewId);
      
      // The lifetime argument is ignored; the controller's RdTask is returned to the caller as is.
      myWpfPreviewModel.ShouldOpenPreviewEditorFor.Set((lf, path) => myWpfPreviewController.ShouldOpenPreviewEditorFor(path));
    }

    private void HandleSessionAddRemove(AddRemoveEventArgs<KeyValuePair<RdDocumentId, ActiveSessionDescriptor>>
      args)
    {
      // Only the descriptor half of the pair is used; the id comes from the descriptor, not the
      // map key.
      var session = args.Value.Value;
      var id = session.Id;
      // The file path is passed to WpfPreview both as its path and as its presentable path.
      var presentablePath = session.FilePath;
      var availablePreviews = myWpfPreviewModel.AvailablePreviews;
      
      // Adding and removing are checked separately, so one event can trigger both.
      if (args.IsAdding)
      {
        HandleSessionAdd(session, id, presentablePath, availablePreviews);
      }

      if (args.IsRemoving)
      {
        // Removes whatever preview is currently stored under this id.
        availablePreviews.Remove(id);
      }
    }

    private void HandleSessionAdd(ActiveSessionDescriptor session, RdDocumentId id, 
      string presentablePath, IViewableMap<RdDocumentId, WpfPreview> availablePreviews)
    {
      var markupPreview = new WpfPreview(id, session.FilePath, presentablePath);
      
      // All bindings below use the session lifetime, so they stop when the session ends.
      session.PreviewImage.FlowInto(session.SessionLifetime, markupPreview.PreviewImage);
      
      session.Status.Change.Advise(session.SessionLifetime, statusArgs =>
      {
        if (statusArgs.HasNew && statusArgs.New != null)
        {
          markupPreview.Status.Value = GetStateFromStatus(statusArgs.New);
        }
      });
      // The current status is applied as well as later changes; a null status is skipped in both
      // places, leaving the preview's status unchanged.
      if (session.Status.Value != null)
      {
        markupPreview.Status.Value = GetStateFromStatus(session.Status.Value);
      }

      // Zoom factors flow the other way, from the preview back into the session.
      markupPreview.TextControlsZoomFactors.Change.Advise(session.SessionLifetime, zoomArgs =>
      {
        HandleTextControlsZoomFactorChange(zoomArgs, session);
      });
      
      session.HasMarkupsErrors.FlowInto(session.SessionLifetime, markupPreview.HasMarkupErrors);
      
      // Null rectangles are ignored, so the last non-null highlighting stays shown.
      session.PreviewHighlightingRect.Change.Advise(session.SessionLifetime, rectArgs =>
      {
        if (rectArgs.HasNew)
        {
          var highlightingArea = rectArgs.New;
          if (highlightingArea != null)
            markupPreview.HighlightingRect.Value = highlightingArea;
        }
      });

      markupPreview.Click.Advise(session.SessionLifetime ,point =>
      {
        session.Clicked.Fire(point);
      });
      
      // If a preview already exists for this id, its zoom factors are copied into the new session
      // before the new preview replaces it, so zoom carries over. No termination cleanup is
      // registered in this branch.
      if (availablePreviews.ContainsKey(id))
      {
        SynchronizeSessionAndMarkupPreview(session, availablePreviews[id]);
        availablePreviews[id] = markupPreview;
      }
      else
      {
        // The entry is removed from the map when the session ends, unless a newer preview has
        // replaced it by then.
        availablePreviews.Add(id, markupPreview);
        session.SessionLifetime.OnTermination(() =>
        {
          if (availablePreviews.TryGetValue(id, out var current) && ReferenceEquals(current, markupPreview))
            availablePreviews.Remove(id);
        });
      }
    }

    /// <summary>
    /// Add and Update both write the new value, and Remove deletes the key. Other kinds are
    /// ignored.
    /// </summary>
    private void HandleTextControlsZoomFactorChange(MapEvent<TextControlId, double> zoomArgs,
      ActiveSessionDescriptor session)
    {
      switch (zoomArgs.Kind)
      {
        case AddUpdateRemove.Add:
        {
          session.TextControlsZoomFactors[zoomArgs.Key] = zoomArgs.NewValue;
          break;
        }
        case AddUpdateRemove.Update:
        {
          session.TextControlsZoomFactors[zoomArgs.Key] = zoomArgs.NewValue;
          break;
        }
        case AddUpdateRemove.Remove:
        {
          session.TextControlsZoomFactors.Remove(zoomArgs.Key);
          break;
        }
      }
    }

    /// <summary>
    /// Maps each known status type to its model state, carrying over its text, actions, reason or
    /// errors. Any other type throws InvalidOperationException, so a new status type needs a case
    /// here.
    /// </summary>
    private static WpfPreviewState GetStateFromStatus(SessionStatus status)
    {
      switch (status)
      {
        case SuccessSessionStatus _:
          return new SuccessState();
        case DefaultNotSupportedStatus defaultNotSupportedStatus:
          return new DefaultNotSupportedState(defaultNotSupportedStatus.MainText,
            defaultNotSupportedStatus.Actions,
            defaultNotSupportedStatus.Reason);
        case DisabledInSettingsStatus settingsStatus:
          return new DisabledInSettingsState(settingsStatus.MainText, settingsStatus.Actions,
            settingsStatus.Reason);
        case ErrorSessionStatus errorSessionStatus:
          return new ErrorState(errorSessionStatus.MainMessage, errorSessionStatus.Errors);
        case ReloadingPreviewStatus _:
          return new ReloadingState();
        case SuccessWithErrorsSessionStatus withErrorsStatus:
          return new SuccessWithWarningsState(withErrorsStatus.Errors);
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Copies every zoom factor of the preview into the session, overwriting matching keys; keys
    /// only in the session are kept.
    /// </summary>
    private static void SynchronizeSessionAndMarkupPreview(ActiveSessionDescriptor session, WpfPreview markupPreview)
    {
      foreach (var (key, value) in markupPreview.TextControlsZoomFactors)
      {
        session.TextControlsZoomFactors[key] = value;
      }
    }
  }
}

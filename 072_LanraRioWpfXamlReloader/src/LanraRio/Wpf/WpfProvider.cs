using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using JetBrains.Annotations;
using LanraRio.Resources;
using LanraRio.Wpf.Utils;
using LanraRio.Wpf.XamlReloader;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Tree;
using HotReloadAgentModel = JetBrains.Rider.Model.HotReloadAgentModel;

namespace LanraRio.Wpf;

/// <summary>
/// Applies XAML edits to WPF objects on the UI thread. Per instance, it keeps the content last
/// applied as the baseline for the next diff.
/// </summary>
internal class WpfProvider : HotReloadProviderBase
{
  readonly IXamlReloader myXamlReloader;
  readonly WpfLiveViewTracker myLiveViewTracker;
  /// <summary>
  /// The first URI seen for an id is kept. Reload throws for ids that never went through
  /// TryResolveResourceId.
  /// </summary>
  readonly ConcurrentDictionary<ResourceId, Uri> mySourceUris = new();
  readonly AppliedContentTracker myAppliedContent = new();

  public WpfProvider(IXamlReloader xamlReloader)
  {
    myXamlReloader = xamlReloader;
    myLiveViewTracker = new WpfLiveViewTracker(this);
  }

  public override void PreloadContent(HotReloadAgentModel.RdContentSnapshot snapshot)
  {
    XamlResourceProvider.SetOriginalContent(CreateResourceId(snapshot.AssemblyName, snapshot.RelativePath), snapshot.Content);
  }

  // A new UI element instance appeared (new window, tab, navigation frame).
  // Re-run hot reload so the current instance reflects the latest XAML content.
  public void TryReconcileElement(FrameworkElement fe)
  {
    if (!fe.IsXamlRootView())
      return;
    if (PresentationSource.FromVisual(fe) is null || !fe.IsLoaded)
      return; // not yet in the visual tree at root level

    if (TryResolveResourceId(fe) is not { } id)
      return;
    // Tracked before the content check, so later edits reach this instance even when no edit has
    // arrived yet.
    XamlResourceProvider.TrackObject(id, fe);
    if (!XamlResourceProvider.TryGetResourceContent(id, out var content))
      return;
    // Skips instances already showing the current content, so repeated Loaded and
    // VisualTreeChanged events for one element do not reparse.
    if (myAppliedContent.TryGet(fe, out var prev) && prev == content)
      return;

    HotReloadAgent.Log($"Applying hot reload to new element '{fe.Display()}'");
    SafeReload(id, fe, TryGetBaselineContent(fe, id), content);
  }

  // A new resource dictionary instance appeared (MergedDictionaries.Add).
  public void TryReconcileResourceDictionary(ResourceDictionary rd)
  {
    if (TryResolveResourceId(rd) is not { } id)
      return;
    XamlResourceProvider.TrackObject(id, rd);
    if (!XamlResourceProvider.TryGetResourceContent(id, out var content))
      return;
    if (myAppliedContent.TryGet(rd, out var prev) && prev == content)
      return;

    HotReloadAgent.Log($"Applying hot reload to new resource dictionary '{id}'");
    SafeReload(id, rd, TryGetBaselineContent(rd, id), content);
  }

  protected override bool ReloadSpecialObject(object obj, HotReloadRequestContext context)
  {
    switch (obj)
    {
      case Application app:
        ReloadApplication(app, context.ResourceId);
        return true;
      case ResourceDictionary resourceDictionary:
        ReloadResourceDictionary(resourceDictionary, context.ResourceId);
        return true;
      default:
        return false;
    }
  }

  protected override void ReloadView(object view, HotReloadRequestContext context)
  {
    // Application and ResourceDictionary are handled by ReloadSpecialObject, so they are skipped
    // here.
    if (view is Application)
      return;

    if (view is ResourceDictionary)
      return;

    HotReloadAgent.Log("Reload view of type '" + view.GetType().FullName + "'...");
    ReloadView(view);
  }

  protected override void OnReloadCompleted(HotReloadRequestContext context)
  {
    PropagateToDependents(context);

    // After XAML rebuild, newly visited pages only become known after the dispatcher
    // has processed their Loaded events. Enqueue a background scan so TryReconcileElement
    // has had a chance to update myAppliedContent before we check it.
    WpfDispatcher.BeginInvokeOnMainThread(DispatcherPriority.Background, () =>
    {
      foreach (var rd in ResourceScanner.ScanAll().OfType<ResourceDictionary>())
        TryReconcileResourceDictionary(rd);
    });
  }

  void ReloadApplication(Application app, ResourceId id)
  {
    HotReloadAgent.Log("Reload application...");
    // Content is read on the calling thread. The diff and apply then run synchronously on the UI
    // thread.
    if (!XamlResourceProvider.TryGetResourceContent(id, out var content))
    {
      HotReloadAgent.Log($"There is no content for the application '{id}', skip reload");
      return;
    }
    WpfDispatcher.InvokeOnMainThread(() =>
    {
      var baseline = TryGetBaselineContent(app, id);
      SafeReload(id, app, baseline, content);
    });
  }

  void ReloadResourceDictionary(ResourceDictionary resourceDictionary, ResourceId id)
  {
    HotReloadAgent.Log($"Reload resource dictionary '{id}'...");
    if (!XamlResourceProvider.TryGetResourceContent(id, out var content))
    {
      HotReloadAgent.Log($"There is no content for the resource dictionary '{id}', skip reload");
      return;
    }

    WpfDispatcher.InvokeOnMainThread(() =>
    {
      var baseline = TryGetBaselineContent(resourceDictionary, id);
      SafeReload(id, resourceDictionary, baseline, content);
    });
  }

  void ReloadView(object view)
  {
    WpfDispatcher.InvokeOnMainThread(() =>
    {
      if (TryResolveResourceId(view) is not { } sourceId)
        return;

      var baseline = TryGetBaselineContent(view, sourceId);
      // With no baseline there is nothing to diff the new content against.
      if (baseline == null)
      {
        HotReloadAgent.Log($"No previous content found for resource dictionary '{sourceId}', skip reload");
        return;
      }

      if (XamlResourceProvider.TryGetResourceContent(sourceId, out var content))
      {
        SafeReload(sourceId, view, baseline, content);
      }
      else
      {
        // Converting StaticResource to DynamicResource requires applying current snapshot
        // if no patches have been captured yet
        HotReloadAgent.Log($"Applying current snapshot to convert StaticResource to DynamicResource '{sourceId}'");
        // Baseline passed as both old and new text rebuilds the view from content it already has.
        SafeReload(sourceId, view, baseline, baseline);
      }
    });
  }

  // Only re-reloads dictionaries already known to the live tree. If we scanned every
  // .xaml in the AppDomain, ResourceDictionary._sources static state would accumulate
  // every visited page's path across the process lifetime; on the next
  // InvalidateTree({resource}) the new reader walks all of them and reactivates bearers
  // of the previously-loaded copies.
  void PropagateToDependents(HotReloadRequestContext context)
  {
    // Nothing special was reloaded, so dependents have nothing new to pick up.
    if (context.ReloadedSpecialObjects.Count == 0)
      return;

    WpfDispatcher.InvokeOnMainThread(() =>
    {
      var reloadedRootDictionaries = new List<ResourceDictionary>();
      foreach (var special in context.ReloadedSpecialObjects)
      {
        if (special is ResourceDictionary rd)
          reloadedRootDictionaries.Add(rd);
        else if (special is Application app && app.Resources is { } appRd)
          reloadedRootDictionaries.Add(appRd);
      }

      // Skip the post-pass when the edit was inside a view itself (the view's own
      // MergedResourceDictionary was already refreshed in-place via wrapper.LoadView).
      // Resource dictionaries are not re-resolved on visual-tree reattachment, so a
      // wholesale Invalidated(resource) here would just spin up another parse pass.
      if (reloadedRootDictionaries.Count == 0)
      {
        HotReloadAgent.Log("No reloaded resource dictionaries in this request, skip post-pass");
        return;
      }

      var candidates = new List<ResourceDictionary>();
      foreach (var rd in ResourceScanner.ScanAll().OfType<ResourceDictionary>())
      {
        // Skip dictionaries with no author-assigned URI (typically the runtime-created
        // Application.Resources) — TryResolveResourceId would log a WARN per call, and
        // the app root already flows through reloadedRootDictionaries.
        if (reloadedRootDictionaries.Contains(rd) || rd.Source == null)
          continue;
        candidates.Add(rd);
      }

      foreach (var rd in candidates)
      {
        if (TryResolveResourceId(rd) is not { } id)
          continue;

        var baseline = TryGetBaselineContent(rd, id);
        if (baseline == null)
        {
          HotReloadAgent.Log($"No previous content found for dependent resource dictionary '{id}', skip reload");
          continue;
        }

        HotReloadAgent.Log($"Applying hot reload for dependent resource dictionary '{id}'...");
        // Same text as old and new forces a rebuild of the dependent dictionary without changing
        // its content.
        SafeReload(id, rd, baseline, baseline);
      }

      // After the dictionaries, every root window is reloaded as well.
      foreach (var window in LiveElementLocator.GetRootWindows())
      {
        HotReloadAgent.Log("Applying hot reload for dependent window '" + window.Display() + "'...");
        ReloadView(window);
      }
    });
  }

  protected override bool TryGetTrackedObjects(ResourceId id, out IReadOnlyCollection<object> objects)
  {
    // Live-view tracking starts lazily on the first lookup. The rescan then tracks objects created
    // since the previous request before the base lookup runs.
    myLiveViewTracker.EnsureStarted();
    RescanAndTrack();
    return base.TryGetTrackedObjects(id, out objects);
  }

  protected override ResourceId CreateResourceId(string assemblyName, string relativePath)
  {
    return ResourceIdFactory.Create(assemblyName, relativePath);
  }

  void RescanAndTrack()
  {
    WpfDispatcher.InvokeOnMainThread(() =>
    {
      foreach (object obj in ResourceScanner.ScanAll())
      {
        if (TryResolveResourceId(obj) is { } id)
          XamlResourceProvider.TrackObject(id, obj);
      }
    });
  }

  ResourceId? TryResolveResourceId(object obj)
  {
    var sourceUri = SourceUriProvider.TryGetSourceUri(obj);
    if (sourceUri == null)
      return null;

    var resourceId = ResourceIdFactory.Create(sourceUri);
    // Remembers the original URI because the id is lowercased and the reloader needs the real
    // source URI.
    mySourceUris.TryAdd(resourceId, sourceUri);
    return resourceId;
  }

  /// <summary>
  /// Failures are logged and reported as ReloadPageFailed instead of rethrown, so one failing
  /// object does not stop the remaining reloads in a request.
  /// </summary>
  void SafeReload(ResourceId id, object obj, string baseline, string content)
  {
    try
    {
      Reload(id, obj, baseline, content);
    }
    catch (Exception e)
    {
      HotReloadAgent.LogError(e);
      Sender?.Message(new HotReloadAgentModel.RdHotReloadMessage(
        HotReloadAgentModel.RdXamlHotReloadNotificationCode.PageReloadFailed,
        HotReloadAgentModel.RdHotReloadMessageLevel.Error,
        "HotReload was not able to reload page",
        "See Debug Output for details"));
    }
  }

  void Reload(ResourceId id, object obj, string baseline, string content)
  {
    if (!mySourceUris.TryGetValue(id, out var sourceUri))
    {
      throw new InvalidOperationException($"Unable to find source URI for resource '{id}'");
    }

    // Picks the reloader overload by target type. Any other type throws, and SafeReload reports
    // it.
    var result = obj switch
    {
      Application app => myXamlReloader.Reload(app, sourceUri, baseline, content),
      FrameworkElement fe => myXamlReloader.Reload(fe, sourceUri, baseline, content),
      ResourceDictionary dictionary => myXamlReloader.Reload(dictionary, sourceUri, baseline, content),
      _ => throw new InvalidOperationException("Unsupported target type: " + obj.GetType().Name)
    };

    // Record content only after a successful reload so that a no-op (RD not yet in
    // MergedDictionaries) does not poison the dedup entry — the subsequent Add event can retry.
    result.EnsureSuccessful();
    myAppliedContent.Set(obj, content);
  }

  [CanBeNull]
  string? TryGetBaselineContent(object obj, ResourceId id)
  {
    // Content applied earlier to this same instance wins over the original snapshot, because it is
    // what the instance currently shows.
    if (myAppliedContent.TryGet(obj, out var appliedContent))
      return appliedContent;

    // Fallback to API to support case when server was started after XAML showing
    XamlResourceProvider.TryGetOriginalContent(id, out var originalContent);
    // Null when neither source has content for this object.
    return originalContent;
  }
}

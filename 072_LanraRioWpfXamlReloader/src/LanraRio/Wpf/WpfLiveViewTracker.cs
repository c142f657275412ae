/*
 * Watches the WPF UI for newly appearing XAML root views and merged resource dictionaries, and
 * queues each one for reconciliation by the provider. EnsureStarted installs the hooks once on the
 * dispatcher thread. After that, three sources feed events: a class-wide Loaded handler, visual
 * tree additions reported by VisualDiagnostics, and additions or replacements in the application's
 * merged dictionaries. Each event is deferred at Background priority and then handed to the
 * provider's reconcile methods, which decide whether new content must be applied.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Diagnostics;
using System.Windows.Threading;
using LanraRio.Wpf.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Tree;

namespace LanraRio.Wpf;

/// <summary>
/// Subscribes to WPF events that fire when a new XAML view instance is created
/// (new window, tab switch, child Frame navigation) and forwards them to
/// the provider so the live instance gets hot-reloaded immediately.
/// </summary>
internal sealed class WpfLiveViewTracker
{
  readonly WpfProvider myProvider;
  /// <summary>
  /// Set before dispatching, so later calls return early. The hooks are global and nothing here
  /// removes them, so subscribing twice would double every reconcile.
  /// </summary>
  bool myStarted;

  public WpfLiveViewTracker(WpfProvider provider)
  {
    myProvider = provider;
  }

  public void EnsureStarted()
  {
    if (myStarted)
      return;

    myStarted = true;
    WpfDispatcher.InvokeOnMainThread(Subscribe);
  }

  void Subscribe()
  {
    WpfDispatcher.InvokeOnMainThread(delegate
                                     {
                                       // Registered on FrameworkElement, so it fires for each
                                       // loaded element of any derived type; non-root elements are
                                       // filtered out.
                                       EventManager.RegisterClassHandler(typeof(FrameworkElement), FrameworkElement.LoadedEvent,
                                         new RoutedEventHandler((s, _) =>
                                         {
                                           var fe = (FrameworkElement)s;
                                           if (!fe.IsXamlRootView())
                                             return;
                                           ScheduleReconcileElements(myProvider, fe);
                                         }));

                                       VisualDiagnostics.VisualTreeChanged += (_, e) =>
                                       {
                                         // Only additions bring a new instance that may need
                                         // reloading, so removals are ignored.
                                         if (e.ChangeType != VisualTreeChangeType.Add)
                                           return;
                                         if (e.Child is not FrameworkElement fe || !fe.IsXamlRootView())
                                           return;
                                         ScheduleReconcileElements(myProvider, fe);
                                       };

                                       // Only the collection that exists at subscription time is
                                       // hooked. If there is no current application, no dictionary
                                       // hook is added.
                                       if (Application.Current?.Resources.MergedDictionaries is INotifyCollectionChanged mergedDictionaries)
                                       {
                                         mergedDictionaries.CollectionChanged += (_, e) =>
                                         {
                                           if (e.Action is not (NotifyCollectionChangedAction.Add or NotifyCollectionChangedAction.Replace))
                                             return;
                                           foreach (var rd in e.NewItems.OfType<ResourceDictionary>())
                                             ScheduleReconcileResources(myProvider, rd);
                                         };
                                       }
                                     });
  }

  static void ScheduleReconcileElements(WpfProvider provider, FrameworkElement fe)
  {
    // Background priority makes the reconcile run after higher-priority dispatcher work already
    // queued, such as layout and rendering.
    WpfDispatcher.BeginInvokeOnMainThread(DispatcherPriority.Background,
      delegate { provider.TryReconcileElement(fe); });
  }

  static void ScheduleReconcileResources(WpfProvider provider, ResourceDictionary rd)
  {
    WpfDispatcher.BeginInvokeOnMainThread(DispatcherPriority.Background,
      delegate { provider.TryReconcileResourceDictionary(rd); });
  }
}

/*
 * Decides which objects count as coming from XAML: those registered in a weak table, or dependency
 * objects that carry XAML source info from VisualDiagnostics. Bootstrapping runs once per root. If
 * nothing in the root's tree has an origin yet, the whole tree is registered. Either way,
 * non-DependencyObject items in the public IList properties of tree nodes are registered too.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Diagnostics;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Tree;

namespace LanraRio.Wpf.XamlReloader.Matching;

internal static class XamlOriginTracker
{
    public static void EnsureBootstrapped(DependencyObject root)
    {
        // A fresh marker is offered to the table. Getting it back means this call added the entry,
        // so bootstrapping happens only on the first call for a given root.
        var bootstrapMarker = new object();
        var registered = ourBootstrappedRoots.GetValue(root, _ => bootstrapMarker);
        if (!ReferenceEquals(registered, bootstrapMarker))
            return;

        EnsureTreeIsTracked(root);
        EnsureCollectionsTracked(root);
    }

    public static void Register(object obj)
    {
        ourRegistered.GetValue(obj, _ => ourMarker);
    }

    public static void RegisterTree(DependencyObject root)
    {
        root.Walk<object>(null, static (element, _) =>
        {
            Register(element);
            return null;
        });
    }

    public static bool HasXamlOrigin(object obj)
    {
        return ourRegistered.TryGetValue(obj, out _)
               || (obj is DependencyObject d && VisualDiagnostics.GetXamlSourceInfo(d) != null);
    }

    private static bool HasTrackedOriginInTree(DependencyObject root)
    {
        var anyTracked = false;
        root.Walk<object>(null, (element, _) =>
        {
            // The walk does not stop early; the flag only skips further checks once a tracked node
            // is found.
            if (!anyTracked && HasXamlOrigin(element)) anyTracked = true;
            return null;
        });
        return anyTracked;
    }

    private static void EnsureTreeIsTracked(DependencyObject root)
    {
        if (HasTrackedOriginInTree(root))
            return;

        ourLogger.LogInfo($"XAML origin bootstrap fallback activated for {root.Display()}: no tracked/source-info nodes found, registering the full tree");
        RegisterTree(root);
    }

    private static void EnsureCollectionsTracked(DependencyObject root)
    {
        root.Walk<object>(null, static (element, _) =>
        {
            // Every public instance property typed as an IList is read. Null entries and
            // dependency objects in it are skipped.
            foreach (var prop in element.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(IList).IsAssignableFrom(prop.PropertyType)) continue;
                if (prop.GetValue(element) is not IList list) continue;

                foreach (var item in list)
                    if (item != null && item is not DependencyObject)
                        Register(item);
            }

            return null;
        });
    }

    private static readonly ILogger ourLogger = LoggerProvider.Create(typeof(XamlOriginTracker));
    /// <summary>
    /// Weak keys let tracked objects be collected. The stored value is never read; only the
    /// presence of the key matters.
    /// </summary>
    private static readonly ConditionalWeakTable<object, object> ourRegistered = new();
    private static readonly ConditionalWeakTable<DependencyObject, object> ourBootstrappedRoots = new();
    private static readonly object ourMarker = new();
}

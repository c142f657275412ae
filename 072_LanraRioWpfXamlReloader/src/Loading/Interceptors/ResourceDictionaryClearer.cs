/*
 * Empties the resource dictionary of an application or dictionary target before a XAML load, so
 * the load fills a blank dictionary, and restores the earlier contents if the load fails. Before
 * captures the entries and merged dictionaries into a field that OnError reads, so Before must run
 * first on the same instance. After leaves the newly loaded contents in place.
 */
using System.Windows;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Loading.Interceptors;

internal class ResourceDictionaryClearer : IXamlLoadInterceptor
{
    /// <summary>
    /// Null until Before sees a target with a resource dictionary; while it is null, OnError does
    /// nothing.
    /// </summary>
    [CanBeNull] private BeforeSnapshot mySnapshot;

    public XamlBeforeContext Before(XamlBeforeContext context)
    {
        ResourceDictionary? target = context.Target switch
        {
            ResourceDictionary rd => rd,
            Application a => a.Resources,
            _ => null
        };

        if (target is null)
            return context;

        mySnapshot = BeforeSnapshot.Create(context.Target, target);

        target.Clear();
        target.MergedDictionaries.Clear();

        return context;
    }

    public XamlAfterContext After(XamlAfterContext context)
    {
        return context;
    }

    public void OnError(XamlErrorContext context)
    {
        if (mySnapshot is null)
            return;

        // rollback changes, to preserve resources
        ResourceDictionary resources = mySnapshot.Resources;
        // A failed load may have partly filled the dictionary, so it is cleared before the saved
        // entries and merged dictionaries are put back.
        resources.Clear();
        resources.MergedDictionaries.Clear();
        foreach (System.Collections.DictionaryEntry entry in mySnapshot.ResourceEntries)
            resources[entry.Key] = entry.Value;
        foreach (ResourceDictionary mergedDictionary in mySnapshot.MergedDictionaries)
            resources.MergedDictionaries.Add(mergedDictionary);

        // return back, if target was replaced with a new object
        if (mySnapshot.Target is Application app && !ReferenceEquals(app.Resources, resources))
            app.Resources = resources;
    }

    private record BeforeSnapshot(
        object Target,
        ResourceDictionary Resources,
        System.Collections.DictionaryEntry[] ResourceEntries,
        ResourceDictionary[] MergedDictionaries)
    {
        public static BeforeSnapshot Create(object target, ResourceDictionary resources)
        {
            // The entries are copied into an array because Before clears the dictionary right
            // after this snapshot is taken.
            var entries = new System.Collections.DictionaryEntry[resources.Count];
            resources.CopyTo(entries, 0);
            ResourceDictionary[] merged = resources.MergedDictionaries.ToArray();
            return new BeforeSnapshot(target, resources, entries, merged);
        }
    }
}

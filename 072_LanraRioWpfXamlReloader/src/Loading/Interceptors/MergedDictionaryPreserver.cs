using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

namespace LanraRio.Wpf.XamlReloader.Loading.Interceptors;

/// <summary>
///     1. Separate file-based and managed dictionaries.
/// </summary>
/// <remarks>
///     ResourceDictionary - either file-based or managed. We can't use the BaseUri, since
///     there is a bug that can't discard BaseUri, if we set it once in runtime.
///     XamlReader always overrides BaseUri, either using value from the Source property,
///     or BaseUri of the owning file.
/// </remarks>
internal class MergedDictionaryPreserver : IXamlLoadInterceptor
{
    /**
     * <summary>
     * dictionaries with explicit source ((ResourceDictionary).Source) will be restored using this map
     * </summary>
     */
    private readonly Dictionary<Uri, Queue<ResourceDictionary>> mySourced = new();

    /**
     * <summary>
     * dictionaries added in runtime, without explicit Source, e.g. `myResources.MergedDictionaries.Add(new())`,
     * they don't have BaseUri
     * </summary>
     */
    private readonly List<ResourceDictionary> myProgrammatic = [];

    public XamlBeforeContext Before(XamlBeforeContext context)
    {
        // Only application resources and resource dictionaries carry merged dictionaries here; any
        // other target is left alone.
        Collection<ResourceDictionary>? merged = GetMergedDictionaries(context.Target);
        if (merged is null)
            return context;

        foreach (ResourceDictionary dictionary in merged)
        {
            {
                // A null entry is skipped by the source check and, lacking a Source, reaches the
                // BaseUri cast below.
                if (dictionary?.Source is { } source)
                {
                    // One queue per Source keeps several dictionaries with the same Source in
                    // their original order, so they are handed back one for one.
                    if (!mySourced.TryGetValue(source, out Queue<ResourceDictionary>? list))
                        mySourced[source] = list = [];
                    list.Enqueue(dictionary);
                    continue;
                }
            }

            // A dictionary with neither a Source nor a BaseUri was not loaded from markup, so
            // reloading cannot recreate it and it is kept for re-adding.
            if (((IUriContext)dictionary).BaseUri == null)
                myProgrammatic.Add(dictionary);
        }

        return context;
    }

    public XamlAfterContext After(XamlAfterContext context)
    {
        Collection<ResourceDictionary>? merged = GetMergedDictionaries(context.Target);
        if (merged is null)
            return context;

        // restore dictionaries by source
        for (int i = 0; i < merged.Count; i++)
        {
            ResourceDictionary dictionary = merged[i];
            // Each freshly loaded dictionary with a known Source is swapped for the next preserved
            // instance; once that queue is empty the fresh one stays.
            if (dictionary.Source != null
                && mySourced.TryGetValue(dictionary.Source, out Queue<ResourceDictionary>? list) && list.Count > 0)
                merged[i] = list.Dequeue();
        }

        // add dictionaries created in runtime
        foreach (ResourceDictionary resourceDictionary in myProgrammatic)
            merged.Add(resourceDictionary);

        return context;
    }

    public void OnError(XamlErrorContext context) { }

    private static Collection<ResourceDictionary>? GetMergedDictionaries(object target)
    {
        return target switch
        {
            Application a => a.Resources.MergedDictionaries,
            ResourceDictionary rd => rd.MergedDictionaries,
            _ => null
        };
    }
}

/*
 * Carries event setters of keyed styles across a reload of a resource dictionary. Before records
 * them from the target dictionary that is being replaced, and After appends them to the Style
 * under the same key in the newly loaded result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JetBrains.Collections;

namespace LanraRio.Wpf.XamlReloader.Loading.Interceptors;

internal class EventSetterPreserver : IXamlLoadInterceptor
{
    private readonly Dictionary<object, EventSetter[]> myEventSetters = new();

    public XamlBeforeContext Before(XamlBeforeContext context)
    {
        if (context.Target is not ResourceDictionary existing)
            return context;

        foreach (var key in existing.Keys)
        {
            if (existing[key] is not Style style)
                continue;

            var eventSetters = style.Setters.OfType<EventSetter>().ToArray();
            // Styles with no event setters get no entry, so After leaves their replacements
            // untouched.
            if (eventSetters.Length > 0)
                myEventSetters[key] = eventSetters;
        }

        return context;
    }

    public XamlAfterContext After(XamlAfterContext context)
    {
        if (context.Result is not ResourceDictionary newDictionary)
            return context;

        foreach (var (key, setters) in myEventSetters)
        {
            // A key that is absent from the new dictionary, or that now holds something other than
            // a Style, is skipped.
            if (!newDictionary.Contains(key) || newDictionary[key] is not Style newStyle)
                continue;

            foreach (var setter in setters)
                newStyle.Setters.Add(setter);
        }

        return context;
    }

    public void OnError(XamlErrorContext context)
    {
    }
}

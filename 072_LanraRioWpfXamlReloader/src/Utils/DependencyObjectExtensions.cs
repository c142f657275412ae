/*
 * Gives any DependencyObject uniform access to resource references, names and resource lookup,
 * members WPF defines separately on FrameworkElement and FrameworkContentElement. Each method
 * dispatches on those two types. Setting a reference on any other type throws, while the two
 * queries return null.
 */
using System;
using System.Windows;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Utils;

internal static class DependencyObjectExtensions
{
    public static void SetResourceReference(
        this DependencyObject target,
        DependencyProperty property,
        object resourceKey)
    {
        switch (target)
        {
            case FrameworkElement element:
                element.SetResourceReference(property, resourceKey);
                break;

            case FrameworkContentElement element:
                element.SetResourceReference(property, resourceKey);
                break;

            // Objects that are neither kind, such as Freezables, have no SetResourceReference, so
            // this fails loudly instead of ignoring the reference.
            default:
                throw new InvalidOperationException($"Target {target.GetType().Name} does not support resource references");
        }
    }

    [CanBeNull]
    public static string TryGetName(this DependencyObject target)
    {
        // Null here means only that the type has no Name property, not that an element lacks a
        // name.
        return target switch
        {
            FrameworkElement element => element.Name,
            FrameworkContentElement element => element.Name,
            _ => null
        };
    }

    [CanBeNull]
    public static object TryFindResource(this DependencyObject target, object resourceKey)
    {
        // Null is returned both when the key is not found and when the type cannot look up
        // resources, so callers cannot tell the two apart.
        return target switch
        {
            FrameworkElement element => element.TryFindResource(resourceKey),
            FrameworkContentElement element => element.TryFindResource(resourceKey),
            _ => null
        };
    }
}

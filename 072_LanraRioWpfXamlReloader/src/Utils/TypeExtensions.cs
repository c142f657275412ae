/*
 * Reflection helpers that read a public static member by name and decide whether a XAML property
 * holds a list. Both searches include inherited statics through FlattenHierarchy.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using JetBrains.Annotations;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils;

internal static class TypeExtensions
{
    [CanBeNull]
    public static object? GetStaticMemberValue (this Type type, string memberName)
    {
        // Fields are tried before properties, and null comes back both when neither exists and
        // when the member's value is null.
        var field = type.GetField (memberName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        if (field != null)
            return field.GetValue (null);

        var property = type.GetProperty (memberName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        if (property != null)
            return property.GetValue (null);

        return null;
    }

    public static bool IsCollectionProperty (this Type targetType, string propertyName, [CanBeNull] Type attachedOwnerType = null)
    {
        // For an attached property such as Owner.Items, a static GetItems(DependencyObject) that
        // returns an IList counts as a collection; otherwise the instance property on the target
        // type decides.
        if (attachedOwnerType != null)
        {
            var builder = attachedOwnerType.GetMethod ("Get" + propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy, null,
                [typeof (DependencyObject)], null);
            if (builder != null && typeof (IList).IsAssignableFrom (builder.ReturnType))
                return true;
        }

        var property = targetType.GetProperty (propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        return property != null && typeof (IList).IsAssignableFrom (property.PropertyType);
    }
}

/*
 * Resolves a dependency property that is already registered, by name and owner type, through a
 * non-public static DependencyProperty method. The method is looked up once by reflection in the
 * static constructor. If it cannot be found, IsAvailable is false, a warning is logged once, and
 * TryFromName returns null without trying. Failures inside the invoked method are logged and also
 * give null.
 */
using System;
using System.Reflection;
using System.Windows;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Utils;

internal static class DependencyPropertyRegistryAccessor
{
    private static readonly ILogger ourLogger = LoggerProvider.Create(nameof(DependencyPropertyRegistryAccessor));

    [CanBeNull]
    private static readonly MethodInfo ourFromNameMethod;

    public static bool IsAvailable => ourFromNameMethod != null;

    static DependencyPropertyRegistryAccessor()
    {
        try
        {
            // GetMethod returns null when no method matches this exact (string, Type) signature.
            // The catch only covers exceptions thrown by the lookup itself.
            ourFromNameMethod = typeof(DependencyProperty).GetMethod(
                name: "FromName",
                bindingAttr: BindingFlags.NonPublic | BindingFlags.Static,
                binder: null,
                types: [typeof(string), typeof(Type)],
                modifiers: null);
        }
        catch (Exception e)
        {
            ourLogger.LogWarning("Failed to initialize DependencyProperty.FromName via reflection", e);
        }

        // Runs after the catch too, so a lookup that threw logs this second warning as well.
        if (!IsAvailable)
        {
            ourLogger.LogWarning(
                "DependencyProperty.FromName unavailable: property lookup by name will not work. " +
                "Possible cause: WPF internal API changed in this WPF version");
        }
    }

    [CanBeNull]
    public static DependencyProperty TryFromName(string propertyName, Type ownerType)
    {
        if (!IsAvailable)
        {
            return null;
        }

        try
        {
            // The as cast turns a null or non-DependencyProperty return value into null.
            return ourFromNameMethod!.Invoke(null, [propertyName, ownerType]) as DependencyProperty;
        }
        catch (TargetInvocationException e)
        {
            ourLogger.LogWarning(
                $"Failed to resolve DependencyProperty '{propertyName}' on {ownerType.Name}", e);
            return null;
        }
    }
}

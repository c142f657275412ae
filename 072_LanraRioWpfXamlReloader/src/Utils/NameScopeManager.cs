/*
 * Keeps WPF name scopes in step with elements whose name changes or whose subtrees are added or
 * removed. The scope is found by walking the logical tree upward from the scope owner.
 * Registration creates a scope on the root when none exists, while unregistration only uses an
 * existing one. Single names go through TryRegister and TryUnregister, which skip empty names and
 * no-op cases and log an ArgumentException from the scope instead of failing.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Tree;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils;

internal static class NameScopeManager
{
    public static bool TryUpdateRegistration (DependencyObject scopeOwner, DependencyObject scopedElement, string? oldName, string? newName)
    {
        // The element's Name is set before the scope is touched, and a null new name becomes an
        // empty string.
        if (scopedElement is FrameworkElement element)
            element.Name = newName ?? string.Empty;

        var nameScope = GetOrCreate (scopeOwner);
        if (nameScope == null)
            return false;

        // Null or empty names are skipped inside the helpers, so renaming to or from no name
        // performs only one of these two steps.
        TryUnregister (nameScope, oldName!);
        TryRegister (nameScope, newName!, scopedElement);
        return true;
    }

    public static void RegisterTree (DependencyObject scopeOwner, FrameworkElement subtree)
    {
        var nameScope = GetOrCreate (scopeOwner);
        if (nameScope == null)
            return;

        ElementTreeWalker.Walk<object?> (subtree, null, (obj, _) =>
        {
            if (obj is FrameworkElement element)
                TryRegister (nameScope, element.Name, element);
            return null;
        });
    }

    public static void UnregisterTree (DependencyObject scopeOwner, FrameworkElement subtree)
    {
        // Find is used here rather than GetOrCreate: with no existing scope there is nothing to
        // remove, so none is created.
        var nameScope = Find (scopeOwner);
        if (nameScope == null)
            return;

        ElementTreeWalker.Walk<object?> (subtree, null, (obj, _) =>
        {
            if (obj is FrameworkElement element)
                TryUnregister (nameScope, element.Name);
            return null;
        });
    }

    private static void TryRegister (INameScope nameScope, string name, object scopedElement)
    {
        if (string.IsNullOrEmpty (name))
            return;

        // Re-registering the same element under the same name is skipped, so repeated passes don't
        // throw for a name that element already holds.
        if (nameScope.FindName (name) == scopedElement)
            return;

        try
        {
            nameScope.RegisterName (name, scopedElement);
        }
        catch (ArgumentException ex)
        {
            ourLogger.LogWarning ($"Failed to register name '{name}'", ex);
        }
    }

    private static void TryUnregister (INameScope nameScope, string name)
    {
        if (string.IsNullOrEmpty (name))
            return;

        // Names that are not in the scope are skipped before UnregisterName, which would otherwise
        // throw.
        if (nameScope.FindName (name) == null)
            return;

        try
        {
            nameScope.UnregisterName (name);
        }
        catch (ArgumentException ex)
        {
            ourLogger.LogWarning ($"Failed to unregister name '{name}'", ex);
        }
    }

    private static INameScope? GetOrCreate (DependencyObject scopeOwner)
    {
        var nameScope = Find (scopeOwner);
        if (nameScope != null)
            return nameScope;

        var root = scopeOwner.FindRoot();
        if (root == null)
            return null;

        ourLogger.LogWarning ($"NameScope not found for {root.GetType().Name}, creating new one");
        var newScope = new NameScope();
        NameScope.SetNameScope (root, newScope);

        return newScope;
    }

    private static INameScope? Find (DependencyObject scopeOwner)
    {
        for (var obj = scopeOwner; obj != null; obj = LogicalTreeHelper.GetParent (obj))
        {
            var nameScope = NameScope.GetNameScope (obj);
            if (nameScope != null)
                return nameScope;
        }

        return null;
    }

    private static readonly ILogger ourLogger = LoggerProvider.Create ("NameScopeManager");
}

/*
 * Removes name-scope registrations for the children of a live element's collection property, found
 * directly or as an attached property when AttachedOwnerType is set.
 */
using System.Linq;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Names;

internal record UnregisterXamlCollectionNamesAction(ElementKey TargetKey, string PropertyName, XamlTypeRef? AttachedOwnerType = null) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        var target = context.Live.GetValue(TargetKey);
        
        var collectionAccessor = ChildAccessorResolver.ResolveCollection(target, PropertyName, AttachedOwnerType?.Resolve());
        var values = collectionAccessor.Read();

        // Only children that have a recorded XAML origin are unregistered. Children that are not
        // FrameworkElements are skipped.
        foreach (var child in values.Where(XamlOriginTracker.HasXamlOrigin))
        {
            if (child is FrameworkElement element)
                NameScopeManager.UnregisterTree(target, element);
        }
    }
}

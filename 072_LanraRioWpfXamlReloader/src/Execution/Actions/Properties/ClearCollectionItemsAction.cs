/*
 * Clears a collection-valued property on a live element found by key. ChildAccessorResolver
 * resolves the collection, and Clear is then called on it without filtering any items.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record ClearCollectionItemsAction(ElementKey TargetKey, string PropertyName, [CanBeNull] XamlTypeRef AttachedOwnerType = null) : IReloadAction
{
    /// <inheritdoc />
    public void Execute(ExecutionContext context)
    {
        var runtimeRoot  = context.Live.GetValue(TargetKey);
        var propertyName = PropertyName;
        // When AttachedOwnerType is null, ownerType stays null instead of throwing.
        var ownerType    = AttachedOwnerType?.Resolve();
        var provider     = ChildAccessorResolver.ResolveCollection(runtimeRoot, propertyName, ownerType);
        provider.Clear();
    }
}

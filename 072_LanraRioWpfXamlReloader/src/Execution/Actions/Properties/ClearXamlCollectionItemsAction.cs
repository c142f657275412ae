/*
 * Removes from a live element's collection property only the items that
 * XamlOriginTracker.HasXamlOrigin accepts, and leaves all other items in place. The collection is
 * resolved the same way as for a full clear.
 */
using System.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record ClearXamlCollectionItemsAction(ElementKey TargetKey, string PropertyName, [CanBeNull] XamlTypeRef AttachedOwnerType = null) : IReloadAction
{
    /// <inheritdoc />
    public void Execute(ExecutionContext context)
    {
        var runtimeRoot  = context.Live.GetValue(TargetKey);
        var propertyName = PropertyName;
        var ownerType    = AttachedOwnerType?.Resolve();
        var accessor     = ChildAccessorResolver.ResolveCollection(runtimeRoot, propertyName, ownerType);
        // ToArray copies the matching items first, so RemoveChild never runs while the sequence
        // from Read is still being enumerated.
        foreach (var item in accessor.Read().Where(XamlOriginTracker.HasXamlOrigin).ToArray())
        {
            accessor.RemoveChild(item);
        }
    }
}

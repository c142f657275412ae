/*
 * Handles an element edit that is neither an insert nor a replace but changes text content, by
 * rebuilding the element. The steps are: unregister names, remove it, load its new XAML as a
 * fragment, re-add it at the same index and hosted property, and register names again.
 */
using System.Collections;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Children;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Elements;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Names;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Elements;

[UsedImplicitly]
public class ReplaceTextContentGenerator : ActionGeneratorBase<CreateElementOp>
{
    public override int Order => 200;

    protected override bool CanHandle(CreateElementOp operation, PlanContext context)
    {
        return operation.Edit.Kind is not (EditKind.Insert or EditKind.Replace)
            && operation.Edit.PropertyEdits.Any(p => p.AffectsTextContent());
    }

    protected override IEnumerable<PhasedAction> Plan(CreateElementOp operation, PlanContext context)
    {
        var (prev, next) = (operation.Edit.Prev, operation.Edit.Next);

        var parent = context.NextModel.Elements[next.ParentKey];
        // Index and hosted property come from the next model's parent, so the rebuilt element
        // returns to its new position. A child missing from its parent is treated as an invariant
        // failure and throws.
        var childIndex = Array.FindIndex(parent.Children, c => c.Key == next.Key);
        if (childIndex < 0)
            throw new InvalidOperationException($"Element {next.Key} not found in parent {parent.Key} children");

        var hostedProperty = parent.Children[childIndex].HostedProperty;

        // unregister names first while element is still in tree
        if (prev.Source.HasNamedDescendants())
            yield return new PhasedAction.Mutation(new UnregisterNameTreeAction(parent.Key, next.Key));

        yield return new PhasedAction.Mutation(new RemoveChildAction(next.Key, parent.Key, hostedProperty));

        // Copying ancestor namespace declarations lets the fragment's prefixes resolve when it is
        // parsed on its own. Disabling formatting keeps the serializer from adding indentation to
        // text content.
        var xamlSource = next.Source.CloneWithAncestorNamespaces()
            .ToString(System.Xml.Linq.SaveOptions.DisableFormatting);

        yield return new PhasedAction.Mutation(new LoadFragmentAction(next.Key, xamlSource));
        yield return new PhasedAction.Mutation(new AddChildAction(next.Key, parent.Key, childIndex, hostedProperty));

        if (next.Source.HasNamedDescendants())
            yield return new PhasedAction.Register(new RegisterNameTreeAction(parent.Key, next.Key));
    }
}

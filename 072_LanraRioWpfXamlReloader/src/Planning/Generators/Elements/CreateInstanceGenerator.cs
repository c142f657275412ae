/*
 * Plans the actions for an element that an edit inserts or replaces. An atomic fragment is written
 * out as markup and loaded whole. If that fragment contains named descendants, a step also
 * registers their names. Any other element gets a plain instance-creation action. If its resolved
 * type implements ISupportInitialize, a commit-phase finalize action follows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Elements;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Names;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Elements;

[UsedImplicitly]
public class CreateInstanceGenerator : ActionGeneratorBase<CreateElementOp>
{
    public override int Order => 100;

    protected override bool CanHandle(CreateElementOp operation, PlanContext context)
        => operation.Edit.Kind is EditKind.Insert or EditKind.Replace;

    protected override IEnumerable<PhasedAction> Plan(CreateElementOp operation, PlanContext context)
    {
        var element = operation.Edit.Next;

        // Atomic fragments end the plan here, so they never also get a CreateInstanceAction or a
        // finalize step.
        if (element.IsAtomicFragment)
        {
            // DisableFormatting writes the fragment without added indentation or line breaks.
            var xaml = element.Source.CloneWithAncestorNamespaces().ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
            yield return new PhasedAction.Mutation(new LoadFragmentAction(element.Key, xaml));

            if (element.Source.HasNamedDescendants())
            {
                // Names are registered under the parent's key and the fragment's key.
                yield return new PhasedAction.Register(new RegisterNameTreeAction(element.ParentKey, element.Key));
            }
            yield break;
        }

        yield return new PhasedAction.Mutation(new CreateInstanceAction(element.Key, element.Type));
        var type = element.Type.Resolve();
        // The type must resolve at plan time, because this check decides whether the commit-phase
        // FinalizeInitAction is added.
        if (typeof(ISupportInitialize).IsAssignableFrom(type))
        {
            yield return new PhasedAction.Commit(new FinalizeInitAction(element.Key));
        }
    }
}

/*
 * Expands an update of a Resources property into re-insert edits, on the updated element and its
 * descendants in the next model, for every property whose value depends on resources.
 * Element-valued and mixed-content values are judged by searching their XML subtree for
 * resource-dependent element names or attributes.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;

namespace LanraRio.Wpf.XamlReloader.Planning.Expanders.Resources;

[UsedImplicitly]
public class ResourceDictionaryExpander : OpExpanderBase<UpdatePropertyOp>
{
    public override int Order => 100;

    protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
    {
        // Matches only when the edited property of the target element is of Resources kind. A null
        // from TryGetProperty compares unequal and rejects the operation.
        return operation.TargetElement.TryGetProperty(operation.Edit.Name)?.Kind == XamlPropertyKind.Resources;
    }

    protected override IEnumerable<Operation> Expand(UpdatePropertyOp operation, PlanContext context)
    {
        // The walk uses the next model, so the emitted edits carry values as they stand after the
        // update.
        var target = context.NextModel.Elements.GetValue(operation.TargetKey);

        foreach (var edit in CollectForElement(target))
            yield return edit;

        foreach (var child in target.Children)
        {
            foreach (var edit in CollectRecursive(child.Key, context.NextModel))
                yield return edit;
        }
    }

    private static IEnumerable<UpdatePropertyOp> CollectRecursive(ElementKey key, XamlModel model)
    {
        // A key missing from the model yields nothing instead of failing.
        var element = model.Elements.GetValueOrDefault(key);
        if (element == null)
            yield break;

        foreach (var edit in CollectForElement(element))
            yield return edit;

        // An atomic fragment still has its own properties collected, but its children are not
        // walked.
        if (element.IsAtomicFragment)
            yield break;

        foreach (var child in element.Children)
        {
            foreach (var edit in CollectRecursive(child.Key, model))
                yield return edit;
        }
    }

    private static IEnumerable<UpdatePropertyOp> CollectForElement(XamlElement element)
    {
        foreach (var prop in element.Properties)
        {
            var hasResourceDependentContent = prop.Value switch
            {
                ResourceReferenceAttr  => true,
                BindingAttr { HasStaticResource: true }      => true,
                MixedContentAttr  mixed   when HasResourceDependentContent(mixed) => true,
                ElementProp       elem    when prop.Kind != XamlPropertyKind.Resources && HasResourceDependentChild(elem) => true,
                _                      => false
            };

            if (!hasResourceDependentContent)
                continue;

            // Prev is null and Next is the current value, so the property is applied again as if
            // newly inserted.
            var edit = new PropertyEdit(prop.Name, EditKind.Insert, null, prop.Value);
            yield return UpdatePropertyOp.Create(element, edit);
        }
    }

    private static bool HasResourceDependentContent(MixedContentAttr attr)
    {
        return attr.Source.OfType<XElement>().Any(HasResourceDependencies);
    }

    private static bool HasResourceDependentChild(ElementProp elem)
    {
        return elem.Children.Any(c => HasResourceDependencies(c.Source));
    }


    private static bool HasResourceDependencies(XElement element)
    {
        // Checks the element and all of its descendants, stopping at the first hit. For example, a
        // nested element whose attribute parses as a resource reference makes the method return
        // true.
        foreach (var xDescendant in element.DescendantsAndSelf())
        {
            if (WpfTypes.ResourceDependencyElements.Contains(xDescendant.Name))
                return true;

            foreach (var attribute in xDescendant.Attributes())
            {
                if (XamlPropertyValue.Parse(attribute, xDescendant) is (ResourceReferenceAttr or BindingAttr { HasStaticResource: true }))
                    return true;
            }
        }

        return false;
    }
}

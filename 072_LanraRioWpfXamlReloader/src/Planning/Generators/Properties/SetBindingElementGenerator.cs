/*
 * Handles property elements whose single child is a binding element and whose property is a
 * dependency property of the target type. It serializes that binding element to XML and emits one
 * post-commit action that sets the property from that XML.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

[UsedImplicitly]
public class SetBindingElementGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 700;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
  {
    if (operation.Edit.NewValue is not ElementProp element)
      return false;

    // Zero or several children do not match here; those cases are left to other generators.
    if (element.Children.Length != 1)
      return false;

    var attachedNs = operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;
    var propType = operation.TargetElement.Type.Resolve();

    // The lookup uses the property element's PropertyName, but the attached namespace is read from
    // the property found under Edit.Name.
    if (DependencyPropertyLookup.Safe.TryFind(element.PropertyName, propType, attachedNs).Success == false)
      return false;

    var firstChild = element.Children[0].Source;

    // The child's XName, namespace included, must be one of the known binding element names.
    return WpfTypes.BindingElements.Contains(firstChild.Name);
  }

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    var element = (ElementProp)operation.Edit.NewValue;
    var xBinding = element.Children[0].Source;
    var attachedNs = operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    // The child is cloned with its ancestor namespaces before serialization, so its prefixes still
    // resolve in the standalone string. DisableFormatting writes it without added indentation.
    var xml = xBinding.CloneWithAncestorNamespaces().ToString(SaveOptions.DisableFormatting);

    yield return new PhasedAction.PostCommit(
      new SetBindingElementPropertyAction(operation.TargetKey, element.PropertyName, xml, attachedNs));
  }
}

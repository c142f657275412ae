/*
 * Evaluates a markup extension written as an attribute value and sets its result on a property of
 * a live element. The raw markup is materialized with the captured xmlns declarations. The result
 * is then set and registered with the origin tracker, with no dirty-state check.
 */
using System.Windows;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Execution.Materialization;
using LanraRio.Wpf.XamlReloader.Execution.Materialization.Helpers;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record SetMarkupExtensionAttributeAction(
  ElementKey TargetKey,
  string PropertyName,
  string RawMarkup,
  XmlnsDeclaration[] Xmlns,
  XamlNamespace? AttachedNs = null) : IReloadAction
{
  public void Execute(ExecutionContext context)
  {
    var targetInstance = context.Live.GetValue(TargetKey);

    var accessor = DependencyPropertyResolver.Resolve(targetInstance, PropertyName, AttachedNs);

    // This context has to be built after resolution, because it needs the resolved dependency
    // property as well as the target and the reload's source URI.
    var provideValueContext = new ProvideValueContext(targetInstance, accessor.Property, context.SourceUri);

    var result = MarkupExtensionMaterializer.MaterializeObject(
      RawMarkup, Xmlns, provideValueContext);

    accessor.SetValue(result);
    // Registration happens after the value is set, so a failed set leaves nothing registered.
    XamlOriginTracker.Register(result);
  }
}

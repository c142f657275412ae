/*
 * Parses raw binding markup with its xmlns declarations into a binding container and applies it to
 * a dependency property of a live element found by key. The resulting binding is then registered
 * with XamlOriginTracker.
 */
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Execution.Materialization;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

/// <summary>
/// An action that sets a binding property onto an element in the runtime tree. 
/// </summary>
internal record SetBindingAttributeAction(ElementKey TargetKey, string PropertyName, string RawMarkup, XmlnsDeclaration[] Xmlns, XamlNamespace? AttachedNs = null) : IReloadAction
{
    /// <inheritdoc />
    public void Execute(ExecutionContext context)
    {
        var dependencyObject            = context.Live.GetValue(TargetKey);
        var dependencyPropertyAccessor  = DependencyPropertyResolver.Resolve(dependencyObject, PropertyName, AttachedNs);
        var bindingContainer            = BindingMaterializer.MaterializeBinding(RawMarkup, Xmlns);
        dependencyPropertyAccessor.ApplyBinding(bindingContainer, null, true);
        // Registration comes after ApplyBinding, so a binding is recorded only if applying it did
        // not throw.
        XamlOriginTracker.Register(bindingContainer.Binding);
    }
}

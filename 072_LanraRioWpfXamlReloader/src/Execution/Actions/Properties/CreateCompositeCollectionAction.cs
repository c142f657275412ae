/*
 * Assigns a new, empty CompositeCollection to a named property of a live element found by key. A
 * target that is not a FrameworkElement throws InvalidOperationException instead.
 */
using System;
using System.Windows;
using System.Windows.Data;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record CreateCompositeCollectionAction(ElementKey TargetKey, string PropertyName) : IReloadAction
{
    /// <inheritdoc />
    public void Execute(ExecutionContext context)
    {
        var target = context.Live.GetValue(TargetKey);
        if (target is not FrameworkElement frameworkElement)
        {
            throw new InvalidOperationException($"Element is not a FrameworkElement: {TargetKey}");
        }
        
        // A fresh instance is created on every run, so whatever the property held before is
        // replaced rather than reused.
        var compositeCollection = new CompositeCollection();
        var dependencyPropertyAccessor = DependencyPropertyResolver.Resolve(frameworkElement, PropertyName);
        dependencyPropertyAccessor.SetValue(compositeCollection);
    }
}

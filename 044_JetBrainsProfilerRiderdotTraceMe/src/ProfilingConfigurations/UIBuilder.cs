/*
 * Builds the editor control for one profiling configuration. The control is a vertical grid
 * holding an optional notice, a text box for the name, and then one checkbox, combo box or spinner
 * for each bindable value found in the option tree. Bound matches each value to a writable
 * property on one part of the configuration. ToPropertyType converts between a widget's values and
 * that property's type. Each widget is seeded from its property and then subscribed for the given
 * lifetime, so edits write straight into the configuration object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Application.Components;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configurations;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations
{
  /// <summary>
  /// The editor of a profiling configuration in the IDE's dialog: its name, and a control for each
  /// value of the template's option tree, bound to the property of the configuration that the
  /// value names.
  /// </summary>
  public static class UIBuilder
  {
    /// <summary>
    /// Maps an action that cannot be carried out to the notice shown above the editor. Any action
    /// other than Attach or ProfileTests gets the generic run configuration text.
    /// </summary>
    public static string GetConfigurationUnavailableText(ProfilingAction action) => action switch
    {
      ProfilingAction.Attach => "This configuration cannot attach to a running process",
      ProfilingAction.ProfileTests => "This configuration cannot profile unit tests",
      _ => "This configuration cannot profile this run configuration"
    };

    public static BeControl BuildEditorBeControl(Lifetime lifetime, Node root, ProfilingAction action, ConfigurationEntry configuration,
      string unavailableText, IconHostBase iconHost, IComponentContainer container)
    {
      var editor = new BeVerticalGrid();
      // A null text means no notice row is added.
      if (unavailableText != null)
        editor.Items.Add(new BeLabel(unavailableText, false));

      var name = new BeTextBox();
      name.Text.Value = configuration.Name.Value;
      // Name edits flow back into the configuration entry for as long as the lifetime lasts.
      name.Text.Advise(lifetime, text => configuration.Name.Value = text);
      editor.Items.Add(name);

      // A null root yields an empty sequence, which leaves only the notice and the name box. Only
      // nodes that implement IValue get a widget.
      foreach (var value in (root?.TraverseTree(node => node.Children) ?? Enumerable.Empty<Node>()).OfType<IValue>())
      {
        var (part, property) = Bound(configuration.Configuration, value.BindTo);
        // A value with no writable property on any part of this configuration gets no widget.
        if (property == null) continue;
        // The widget label is the value node's runtime class name.
        var text = value.GetType().Name;
        switch (value)
        {
          case BooleanValueNode:
            var checkbox = new BeCheckbox(text);
            checkbox.Property.Value = (bool)property.GetValue(part)!;
            checkbox.Property.Advise(lifetime, isChecked => property.SetValue(part, isChecked));
            editor.Items.Add(checkbox);
            break;
          case IEnumValue enumValue:
            // Choices are converted to the property's type first, so FindIndex below compares like
            // with like. For an enum property, an int 2 becomes the enum member whose value is 2.
            var values = enumValue.Values.Select(v => ToPropertyType(v, property)).ToList();
            var comboBox = new BeComboBox(text, values.Select(v => v.ToString()).ToList());
            // If the current value is not among the choices, FindIndex gives -1 and nothing is
            // selected.
            comboBox.SelectedIndex.Value = values.FindIndex(v => Equals(v, property.GetValue(part)));
            // The range check ignores -1 and any out-of-range index, so an empty selection leaves
            // the property unchanged.
            comboBox.SelectedIndex.Advise(lifetime, index => { if (index >= 0 && index < values.Count) property.SetValue(part, values[index]); });
            editor.Items.Add(comboBox);
            break;
          case IntegerValueNode integer:
            // The spinner's bounds come from the integer node. The current value is read through
            // Convert.ToInt32, and ToPropertyType converts each edited number back, for example to
            // a long when the property is a long.
            var spinner = new BeSpinner(text, integer.MinValue, integer.MaxValue);
            spinner.Value.Value = Convert.ToInt32(property.GetValue(part));
            spinner.Value.Advise(lifetime, number => property.SetValue(part, ToPropertyType(number, property)));
            editor.Items.Add(spinner);
            break;
        }
      }
      return editor;
    }

    /// <summary>The part of the configuration (info, argument, options, host) of a type that the value binds to, with its property.</summary>
    private static (object part, PropertyInfo property) Bound(ProfileConfiguration configuration, Dictionary<Type, string> bindTo)
    {
      // Parts are tried in this order, and every bindTo entry is tried against each part. The
      // first part whose type matches an entry and has a writable property of that name wins, so
      // if both Info and HostParameters match, Info is bound.
      foreach (var part in new object[] { configuration.Info, configuration.Argument, configuration.CoreOptions, configuration.HostParameters })
        if (part != null)
          foreach (var (type, propertyName) in bindTo)
            if (type.IsInstanceOfType(part) && type.GetProperty(propertyName) is { CanWrite: true } property)
              return (part, property);
      return (null, null);
    }

    /// <summary>
    /// A value that already fits the property is returned unchanged. Enums go through Enum.ToObject
    /// because Convert.ChangeType cannot produce an enum. Anything else goes through
    /// Convert.ChangeType, which throws when no conversion exists.
    /// </summary>
    private static object ToPropertyType(object value, PropertyInfo property) =>
      property.PropertyType.IsInstanceOfType(value) ? value
      : property.PropertyType.IsEnum ? Enum.ToObject(property.PropertyType, value)
      : Convert.ChangeType(value, property.PropertyType);
  }
}

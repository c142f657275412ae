/*
 * Builds a new binding object with the settings of a Binding, MultiBinding or PriorityBinding.
 * Child bindings of the latter two are cloned recursively, so nested trees are copied level by
 * level. Converters, sources, culture and validation rules are assigned by reference, so the clone
 * shares those objects with the original. Each type-specific overload copies its own settings,
 * then calls CopySharedProperties for the BindingBase ones. Any other BindingBase subtype throws
 * NotSupportedException.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace LanraRio.Wpf.XamlReloader.Utils.Bindings
{
  internal static class BindingCloneExtensions
  {
    /// <summary>
    /// In each arm the pattern variable's static type selects the matching private overload rather
    /// than calling back into this method.
    /// </summary>
    public static BindingBase Clone(this BindingBase source) => source switch
    {
      Binding binding => binding.Clone(),
      MultiBinding multiBinding => multiBinding.Clone(),
      PriorityBinding priorityBinding => priorityBinding.Clone(),
      _ => throw new NotSupportedException($"Unknown binding type: {source.GetType()}")
    };

    private static Binding Clone(this Binding binding)
    {
      var clone = new Binding
      {
        Mode = binding.Mode,
        UpdateSourceTrigger = binding.UpdateSourceTrigger,
        ValidatesOnDataErrors = binding.ValidatesOnDataErrors,
        ValidatesOnExceptions = binding.ValidatesOnExceptions,
        ValidatesOnNotifyDataErrors = binding.ValidatesOnNotifyDataErrors,
        NotifyOnValidationError = binding.NotifyOnValidationError,
        NotifyOnSourceUpdated = binding.NotifyOnSourceUpdated,
        NotifyOnTargetUpdated = binding.NotifyOnTargetUpdated,
        IsAsync = binding.IsAsync,
        BindsDirectlyToSource = binding.BindsDirectlyToSource
      };

      CopySharedProperties(binding, clone);

      // Path, XPath, StringFormat and BindingGroupName are set only when present, otherwise the
      // clone keeps its defaults.
      if (binding.Path != null)
        clone.Path = binding.Path;

      // Only one source kind is copied, with priority Source, then ElementName, then
      // RelativeSource. WPF throws if a Binding is given more than one of these.
      if (binding.Source != null)
        clone.Source = binding.Source;
      else if (!string.IsNullOrEmpty(binding.ElementName))
        clone.ElementName = binding.ElementName;
      else if (binding.RelativeSource != null)
        clone.RelativeSource = binding.RelativeSource;

      clone.Converter = binding.Converter;
      clone.ConverterParameter = binding.ConverterParameter;
      clone.ConverterCulture = binding.ConverterCulture;
      clone.UpdateSourceExceptionFilter = binding.UpdateSourceExceptionFilter;

      if (!string.IsNullOrEmpty(binding.XPath))
        clone.XPath = binding.XPath;

      // The same rule instances are added to the clone, so both bindings share them.
      foreach (ValidationRule rule in binding.ValidationRules)
        clone.ValidationRules.Add(rule);

      return clone;
    }

    private static MultiBinding Clone(this MultiBinding multiBinding)
    {
      var clone = new MultiBinding
      {
        Mode = multiBinding.Mode,
        UpdateSourceTrigger = multiBinding.UpdateSourceTrigger,
        NotifyOnSourceUpdated = multiBinding.NotifyOnSourceUpdated,
        NotifyOnTargetUpdated = multiBinding.NotifyOnTargetUpdated,
        NotifyOnValidationError = multiBinding.NotifyOnValidationError,
        ValidatesOnDataErrors = multiBinding.ValidatesOnDataErrors,
        ValidatesOnExceptions = multiBinding.ValidatesOnExceptions,
        ValidatesOnNotifyDataErrors = multiBinding.ValidatesOnNotifyDataErrors
      };

      CopySharedProperties(multiBinding, clone);

      clone.Converter = multiBinding.Converter;
      clone.ConverterParameter = multiBinding.ConverterParameter;
      clone.ConverterCulture = multiBinding.ConverterCulture;
      clone.UpdateSourceExceptionFilter = multiBinding.UpdateSourceExceptionFilter;

      // Each child goes through the public Clone. Nested multi or priority bindings are therefore
      // copied recursively, and a child of an unsupported type throws.
      foreach (BindingBase child in multiBinding.Bindings)
        clone.Bindings.Add(child.Clone());

      foreach (ValidationRule rule in multiBinding.ValidationRules)
        clone.ValidationRules.Add(rule);

      return clone;
    }

    private static PriorityBinding Clone(this PriorityBinding priorityBinding)
    {
      // Only the BindingBase settings and the children are copied here.
      var clone = new PriorityBinding();

      CopySharedProperties(priorityBinding, clone);

      foreach (BindingBase child in priorityBinding.Bindings)
        clone.Bindings.Add(child.Clone());

      return clone;
    }

    private static void CopySharedProperties(BindingBase source, BindingBase target)
    {
      // Delay, FallbackValue and TargetNullValue are copied even when they hold their default
      // values.
      target.Delay = source.Delay;
      target.FallbackValue = source.FallbackValue;
      target.TargetNullValue = source.TargetNullValue;

      if (!string.IsNullOrEmpty(source.StringFormat))
        target.StringFormat = source.StringFormat;

      if (!string.IsNullOrEmpty(source.BindingGroupName))
        target.BindingGroupName = source.BindingGroupName;
    }
  }
}

using System;
using JetBrains.Collections.Viewable;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.Assembler;

/// <summary>
/// Runs a scope and marshals signals and properties to the main thread
/// </summary>
public interface IScopeRunner
{
  /// <summary>
  /// Runs the scope; actions registered through OnRun are tied to this call.
  /// </summary>
  void Run();

  ISignal<T> GetMainThreadSignal<T>(ISignal<T> sourceSignal);

  IViewableProperty<T> GetMainThreadProperty<T>(IViewableProperty<T> sourceProperty);

  /// <summary>
  /// Binds a main-thread property by name, starting from defaultValue until bind supplies a source.
  /// </summary>
  JetBrains.DataFlow.IProperty<T> GetMainThreadProperty<T>(string name, Func<JetBrains.DataFlow.IProperty<T>> bind, T defaultValue = default);

  void OnRun(Action action);
}

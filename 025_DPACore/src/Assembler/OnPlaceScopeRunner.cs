using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace DPA.Core.Assembler
{
  /// <summary>
  /// Runs a scope where it is: in a process without a UI thread, signals and properties are handed
  /// on as they are, and the actions registered to run with the scope run when Run is called (at
  /// once, when it was called already).
  /// </summary>
  public class OnPlaceScopeRunner : IScopeRunner
  {
    private readonly List<Action> myActions = new List<Action>();
    private bool myIsRun;

    public void Run()
    {
      List<Action> actions;
      lock (myActions)
      {
        if (myIsRun) return;
        myIsRun = true;
        actions = new List<Action>(myActions);
        myActions.Clear();
      }
      foreach (var action in actions) action();
    }

    public ISignal<T> GetMainThreadSignal<T>(ISignal<T> sourceSignal) => sourceSignal;

    public IViewableProperty<T> GetMainThreadProperty<T>(IViewableProperty<T> sourceProperty) => sourceProperty;

    public JetBrains.DataFlow.IProperty<T> GetMainThreadProperty<T>(string name, Func<JetBrains.DataFlow.IProperty<T>> bind, T defaultValue = default)
    {
      var property = bind();
      if (!property.HasValue) property.Value = defaultValue;
      return property;
    }

    public void OnRun(Action action)
    {
      lock (myActions)
      {
        if (!myIsRun)
        {
          myActions.Add(action);
          return;
        }
      }
      action();
    }
  }
}

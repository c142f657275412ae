using System;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Utils.Events
{
  /// <summary>
  /// Builds a delegate of an event's handler type for a handler method of the code-behind object,
  /// found by name as markup names it, whatever its visibility.
  /// </summary>
  internal static class HandlerDelegateFactory
  {
    private const BindingFlags HandlerMethods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static Delegate Create(Type handlerType, object handlerOwner, string handlerName) =>
      TryCreate(handlerType, handlerOwner, handlerName)
      ?? throw new InvalidOperationException($"No method '{handlerName}' on {handlerOwner.GetType().Name} fits {handlerType.Name}");

    /// <summary>
    /// Base types are searched too, since the handler may be declared on a base of the
    /// code-behind class; the first overload the delegate type can bind wins.
    /// </summary>
    [CanBeNull]
    public static Delegate TryCreate(Type handlerType, object handlerOwner, string handlerName)
    {
      for (var type = handlerOwner.GetType(); type != null; type = type.BaseType)
      {
        var candidates = type.GetMethods(HandlerMethods | BindingFlags.DeclaredOnly).Where(m => m.Name == handlerName);
        foreach (var method in candidates)
        {
          if (Delegate.CreateDelegate(handlerType, handlerOwner, method, throwOnBindFailure: false) is { } handler)
            return handler;
        }
      }

      return null;
    }
  }
}

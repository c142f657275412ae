/*
 * Hands out named loggers built by a replaceable factory and caches one logger per name, so
 * repeated Create calls return the same instance until the factory changes. Until SetLoggerFactory
 * is called, every logger is the no-op NullLogger. Display gives a short element description for
 * log messages.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Telemetry;

public static class LoggerProvider
{
  private static readonly ConcurrentDictionary<string, ILogger> ourCache = new();

  private static Func<string, ILogger> ourLoggerFactory = _ => NullLogger.Instance;

  /// <summary>
  /// Replaces the factory used to build loggers. Existing instances are discarded.
  /// </summary>
  public static void SetLoggerFactory(Func<string, ILogger> factory)
  {
    if (factory == null)
      throw new ArgumentNullException(nameof(factory));
    Volatile.Write(ref ourLoggerFactory, factory);
    // This only empties the cache. Loggers already held in static fields keep their earlier
    // instance.
    ourCache.Clear();
  }

  public static ILogger Create<T>() => Create(typeof(T));

  public static ILogger Create(string name)
  {
    var factory = Volatile.Read(ref ourLoggerFactory);
    // Under contention GetOrAdd may call the factory more than once for a name, but only one
    // result is stored and returned to every caller.
    return ourCache.GetOrAdd(name, factory);
  }

  /// <summary>
  /// FullName is null for some types, such as generic parameters, so the short name is the
  /// fallback.
  /// </summary>
  public static ILogger Create(Type type) => Create(type.FullName ?? type.Name);
}

internal static class TelemetryDisplayExtensions
{
  /// <summary>
  /// Short human readable description of an element.
  /// </summary>
  public static string Display(this DependencyObject element)
  {
    // A Button named Ok displays as Button 'Ok'. An unnamed element, or any non-FrameworkElement,
    // displays as just its type name.
    if (element is FrameworkElement { Name.Length: > 0 } namedElement)
      return element.GetType().Name + $" '{namedElement.Name}'";

    return element.GetType().Name;
  }
}

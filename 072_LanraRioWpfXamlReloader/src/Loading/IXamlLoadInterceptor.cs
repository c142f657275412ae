using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Loading;

/// <summary>
/// Hooks into the xaml read/load/write cycle.
/// </summary>
public interface IXamlLoadInterceptor {
  /// <summary>
  /// Before and After return a context rather than void, so an interceptor can substitute the one
  /// passed on to the next step.
  /// </summary>
  XamlBeforeContext Before(XamlBeforeContext context);
  XamlAfterContext After(XamlAfterContext context);
  void OnError(XamlErrorContext context);
}

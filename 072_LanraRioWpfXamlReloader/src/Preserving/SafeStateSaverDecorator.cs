/*
 * Wraps another IStateSaver so that an exception thrown while matching or capturing is logged with
 * the saver and element type names instead of propagating. Order is passed through unchanged.
 */
using System.Windows;
using LanraRio.Wpf.XamlReloader.Telemetry;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Preserving;

internal class SafeStateSaverDecorator : IStateSaver
{
  private static readonly ILogger ourLogger = LoggerProvider.Create<SafeStateSaverDecorator>();
  
  private IStateSaver myInner;

  public SafeStateSaverDecorator(IStateSaver inner)
  {
    myInner = inner;
  }

  public int Order => myInner.Order;

  public bool CanHandle(DependencyObject element)
  {
    try
    {
      return myInner.CanHandle(element);
    }
    catch (System.Exception ex)
    {
      ourLogger.LogError($"{myInner.GetType().Name} failed to match {element.GetType().Name}", ex);
      // A saver that throws while matching is reported as not handling the element.
      return false;
    }
  }

  public ElementState? Capture(DependencyObject element)
  {
    try
    {
      return myInner.Capture(element);
    }
    catch (System.Exception ex)
    {
      ourLogger.LogError($"{myInner.GetType().Name} failed to capture state for {element.GetType().Name}", ex);
      // A failed capture yields the same null result as a saver with nothing to capture.
      return null;
    }
  }
}

using Autofac;
using Autofac.Core;
using JetBrains.Diagnostics;

namespace Rider.SqlProj.Worker.DI;

internal partial class LoggingModule
{
  /// <summary>
  /// A constructor parameter of type ILog gets the logger named after the component that asks for
  /// it.
  /// </summary>
  private static void OnComponentPreparing(object? sender, PreparingEventArgs e)
  {
    var componentType = e.Component.Activator.LimitType;
    e.Parameters = e.Parameters.Append(new ResolvedParameter(
      (parameter, _) => parameter.ParameterType == typeof(ILog),
      (_, _) => GetLogger(componentType)));
  }
}

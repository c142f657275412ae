/*
 * Subscribes OnComponentPreparing to the Preparing event of every registration this module is
 * attached to, and wraps Logger.GetLogger for a given type.
 */
using Autofac;
using Autofac.Core;
using Autofac.Core.Registration;
using JetBrains.Diagnostics;
using JetBrains.Util.Logging;

namespace Rider.SqlProj.Worker.DI;

internal partial class LoggingModule : Module
{
  protected override void AttachToComponentRegistration(IComponentRegistry componentRegistry, IComponentRegistration registration) =>
    registration.Preparing += OnComponentPreparing;

  private static ILog GetLogger(Type t) => Logger.GetLogger(t);
}

/*
 * Typed wrappers over IServiceProvider.GetService; AddService re-registers a service through the
 * provider's own IServiceContainer.
 */
using System;
using System.ComponentModel.Design;
using JetBrains.Annotations;
using JetBrains.Diagnostics;

namespace JetBrains.MelbeTra.Features.WinForms.Designer.External.Surface.Services
{
  public static class ServiceProviderExtensions
  {
    [NotNull]
    public static TService GetService<TService>([NotNull] this IServiceProvider serviceProvider)
      where TService : class
    {
      // A result of another type makes the cast throw; null passes through.
      return (TService)serviceProvider.GetService(typeof(TService));
    }

    [CanBeNull]
    public static TService TryGetService<TService>([NotNull] this IServiceProvider serviceProvider)
      where TService : class
    {
      // Exceptions from the lookup or the cast both become null.
      try
      {
        return (TService)serviceProvider.GetService(typeof(TService));
      }
      catch (Exception)
      {
        return null;
      }
    }

    public static void AddService<TService>([NotNull] this IServiceProvider serviceProvider, TService service)
      where TService : class
    {
      var existingService = serviceProvider.GetService<TService>();
      // Removing first lets the new instance replace an earlier registration instead of clashing
      // with it.
      if (existingService != null)
        serviceProvider.GetService<IServiceContainer>()?.RemoveService(typeof(TService));
      // Without an IServiceContainer the NotNull assertion fails here.
      serviceProvider.GetService<IServiceContainer>().NotNull("serviceProvider.GetService<IServiceContainer>() != null").AddService(typeof(TService), service);
    }
  }
}

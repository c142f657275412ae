/*
 * Registers each concrete class in the executing assembly that is assignable to T with Autofac,
 * resolvable as T and as itself, as one shared instance.
 */
using System.Reflection;
using Autofac;
using JetBrains.Util;

namespace Rider.SqlProj.Worker.Extensions
{
  static class AutofacExt
  {
    public static void RegisterFromExecutingAssembly<T>(this ContainerBuilder containerBuilder)
    {
      containerBuilder.RegisterAssemblyTypes(Assembly.GetExecutingAssembly())
        .Where(x => !x.IsAbstract && !x.IsInterface && typeof(T).IsAssignableFrom(x)).As<T>()
        .AsSelf().SingleInstance();
    }
  }
}

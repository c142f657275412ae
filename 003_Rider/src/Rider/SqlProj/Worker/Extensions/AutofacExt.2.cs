/*
 * Registers every concrete class in the running assembly that can be assigned to T, exposed both
 * as T and as its own type, each as one shared instance.
 */
using System.Linq;
using System.Reflection;
using Autofac;

namespace Rider.Sqlproj.Worker.Extensions;

internal static class AutofacExt
{
    public static void RegisterFromExecutingAssembly<T>(this ContainerBuilder containerBuilder)
    {
        containerBuilder
            .RegisterAssemblyTypes(Assembly.GetExecutingAssembly())
            .Where(x => x != null && !x.IsAbstract && !x.IsInterface && typeof(T).IsAssignableFrom(x))
            .As<T>().AsSelf().SingleInstance();
    }
}

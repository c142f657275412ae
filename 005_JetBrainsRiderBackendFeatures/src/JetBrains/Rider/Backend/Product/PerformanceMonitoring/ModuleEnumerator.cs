/*
 * Maps each loaded module's native runtime handle to a display name: the module name for dynamic
 * assemblies, otherwise the assembly's file location. JitEventConsumer looks these keys up by the
 * ModuleID of JIT events. The handle is read from RuntimeModule's private m_pData field through an
 * accessor compiled from an expression tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
  public static class ModuleEnumerator
  {
    public static Dictionary<ulong, string> Enumerate()
    {
      // https://github.com/dotnet/runtime/blob/3ef0a078eda587ccd1a5709d5b8ec622a152518d/src/System.Private.CoreLib/src/System/Reflection/RuntimeModule.cs
      var runtimeModuleType = Type.GetType("System.Reflection.RuntimeModule");
      var m_pDataFieldGetter = BuildInstanceFieldAccessor<IntPtr>(runtimeModuleType, "m_pData");
      return AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.Modules)
        .ToDictionary(x => (ulong)(long)m_pDataFieldGetter(x), x => x.Assembly.IsDynamic ? x.Name : x.Assembly.Location);
    }

    /// <summary>
    /// Looks up a non-public instance field and compiles a lambda that casts the object to the
    /// given type and reads that field. If the field is missing, or lookup or compilation throws
    /// (including for a null type), the exception is printed and a function returning default is
    /// used instead.
    /// </summary>
    private static Func<object, TProperty> BuildInstanceFieldAccessor<TProperty>(Type type, string propertyName)
    {
      try
      {
        var property = type.GetField(propertyName, BindingFlags.Instance | BindingFlags.NonPublic);
        if (property == null)
          return _ => default;

        var instance = Expression.Parameter(typeof(object));
        var objectExpr = Expression.Convert(instance, type);
        var getter = Expression.Lambda<Func<object, TProperty>>(
            body: Expression.Field(objectExpr, propertyName),
            parameters: instance)
          .Compile();
        return getter;
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        return _ => default;
      }
    }
  }
}

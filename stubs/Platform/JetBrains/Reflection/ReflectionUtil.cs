// Stand-in for the vendor platform's reflection helpers.
using System.Reflection;

namespace JetBrains.Reflection
{
  public static class ReflectionUtil
  {
    /// <summary>The value of an instance field or property of that name, public or not; null where there is none.</summary>
    public static object GetFieldOrPropertyValue(this object target, string name)
    {
      const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
      for (var type = target?.GetType(); type != null; type = type.BaseType)
      {
        var field = type.GetField(name, flags);
        if (field != null) return field.GetValue(target);
        var property = type.GetProperty(name, flags);
        if (property != null) return property.GetValue(target);
      }
      return null;
    }
  }
}

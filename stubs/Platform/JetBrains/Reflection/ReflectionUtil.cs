// Stand-in for the vendor platform's extension methods that reach an object's members by name,
// whatever their visibility.
using System;
using System.Reflection;

namespace JetBrains.Reflection
{
  public static class ReflectionUtil
  {
    private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static T GetDynamicProperty<T>(this object target, string name)
    {
      var property = FindMember(target.GetType(), type => type.GetProperty(name, InstanceMembers | BindingFlags.DeclaredOnly), name);
      return (T)property.GetValue(target);
    }

    public static void SetDynamicFieldOrProperty(this object target, string name, object value)
    {
      var member = FindMember<MemberInfo>(target.GetType(),
        type => (MemberInfo)type.GetField(name, InstanceMembers | BindingFlags.DeclaredOnly) ?? type.GetProperty(name, InstanceMembers | BindingFlags.DeclaredOnly), name);
      if (member is FieldInfo field) field.SetValue(target, value);
      else ((PropertyInfo)member).SetValue(target, value);
    }

    private static TMember FindMember<TMember>(Type type, Func<Type, TMember> find, string name) where TMember : MemberInfo
    {
      for (var current = type; current != null; current = current.BaseType)
      {
        var member = find(current);
        if (member != null) return member;
      }
      throw new MissingMemberException(type.FullName, name);
    }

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

    /// <summary>Calls the target's parameterless method of that name; a missing or failing method is what onError says.</summary>
    public static object InvokeDynamicMethodInfo(this object target, string name, JetBrains.Util.OnError onError)
    {
      var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
      if (method == null)
      {
        if (onError == JetBrains.Util.OnError.Ignore) return null;
        throw new MissingMethodException(target.GetType().FullName, name);
      }
      return method.Invoke(target, null);
    }
  }
}

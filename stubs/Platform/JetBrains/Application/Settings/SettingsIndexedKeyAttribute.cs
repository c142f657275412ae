// Stand-in for the vendor platform's SettingsIndexedKeyAttribute: marks a key class whose settings stand once for each index, under a parent key.
using System;

namespace JetBrains.Application.Settings
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class SettingsIndexedKeyAttribute : Attribute
  {
    public SettingsIndexedKeyAttribute(Type parent, string description, Type indexType)
    {
      Parent = parent;
      Description = description;
      IndexType = indexType;
    }

    public Type Parent { get; }
    public string Description { get; }
    public Type IndexType { get; }
  }
}

// Stand-in for the vendor platform's SettingsKey: a settings key class of the schema, whose entries
// are its members.
using System;

namespace JetBrains.Application.Settings
{
  public sealed class SettingsKey
  {
    public SettingsKey(Type keyType) { KeyType = keyType; }
    public Type KeyType { get; }
    public override string ToString() => KeyType.Name;
  }
}

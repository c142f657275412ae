// Stand-in for the vendor platform's SettingsIndexedKey: a key of settings that stand once for each index.
using System;

namespace JetBrains.Application.Settings
{
  public class SettingsIndexedKey : SettingsKey
  {
    public SettingsIndexedKey(Type keyClass) : base(keyClass) { }
  }
}

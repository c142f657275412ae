// Stand-in for the vendor platform's registry access of an interaction context: reads the
// Windows registry; elsewhere there is no registry and every key is missing.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace JetBrains.Util
{
  public sealed class RegistryInteraction
  {
    public sealed class Access
    {
      internal Access(string hive) { Hive = hive; }
      public string Hive { get; }
    }

    public Access GetInProcessSpecificAccess(string hive) => new Access(hive);

    public IEnumerable<string> GetSubKeyNames(Access access, BackSlashSeparatedRelativePath path, OnError onError)
    {
      try
      {
        using var key = OpenKey(access, path);
        return key?.GetSubKeyNames() ?? Array.Empty<string>();
      }
      catch (Exception e) when (onError != OnError.Throw)
      {
        Logging.Logger.GetLogger<RegistryInteraction>().Warn(e.Message);
        return Array.Empty<string>();
      }
    }

    public string GetStringValue(Access access, BackSlashSeparatedRelativePath path, string name, OnError onError)
    {
      try
      {
        using var key = OpenKey(access, path);
        return key?.GetValue(name) as string;
      }
      catch (Exception e) when (onError != OnError.Throw)
      {
        Logging.Logger.GetLogger<RegistryInteraction>().Warn(e.Message);
        return null;
      }
    }

    private static RegistryKey OpenKey(Access access, BackSlashSeparatedRelativePath path)
    {
      if (!OperatingSystem.IsWindows()) return null;
      var root = access.Hive is "HKLM" or "HKEY_LOCAL_MACHINE" ? Registry.LocalMachine : Registry.CurrentUser;
      return root.OpenSubKey(path.Path);
    }
  }
}

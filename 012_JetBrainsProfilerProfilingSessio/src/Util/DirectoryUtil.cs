/*
 * Estimates whether a directory is writable by inspecting its Windows access rules; on other
 * platforms it returns true without checking.
 */
using System.Security.AccessControl;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.Util
{
  public static class DirectoryUtil
  {
    public static bool HasWritePermissionOnDir(string path)
    {
      if (!JetBrains.Util.PlatformUtil.IsRunningUnderWindows)
        return true;

      var writeAllow = false;
      var writeDeny = false;
      var accessControlList = new DirectorySecurity(path, AccessControlSections.Access | AccessControlSections.Owner | AccessControlSections.Group);
      var accessRules = accessControlList.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
      if (accessRules ==null)
        return false;

      foreach (FileSystemAccessRule rule in accessRules)
      {
        // Only rules that cover every Write bit are counted; a rule holding only part of Write is
        // skipped.
        if ((FileSystemRights.Write & rule.FileSystemRights) != FileSystemRights.Write) continue;
        
        if (rule.AccessControlType == AccessControlType.Allow)
          writeAllow = true;
        else if (rule.AccessControlType == AccessControlType.Deny)
          writeDeny = true;
      }

      // Any matching Deny wins over any number of Allows, and with no matching rule at all the
      // result is false.
      return writeAllow && !writeDeny;
    }
  }
}

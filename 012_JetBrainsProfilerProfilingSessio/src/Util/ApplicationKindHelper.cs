/*
 * Maps each application kind to a small icon, a full-size icon and a localized display name
 * through three parallel switches. Unlisted values return null from the icon lookups but throw an
 * ApplicationException from the name lookup, so a new enum member needs a case in all three
 * switches.
 */
using System;
using JetBrains.Profiler.ProfilingSessions.Resources;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Profiler.Resources;
using JetBrains.UI.Icons;

namespace JetBrains.Profiler.ProfilingSessions.Util
{
  public static class ApplicationKindHelper
  {
    /// <summary>
    /// Returns the small icon id. AnyProcess and Attach share the generic .NET icon, while CoreClr
    /// has a small icon of its own.
    /// </summary>
    public static IconId GetSmallIcon(ApplicationKind applicationKind)
    {
      switch (applicationKind)
      {
        case ApplicationKind.AnyProcess:
          return AppkindThemedIcons.AnyDotNetMin.Id;
        case ApplicationKind.Attach:
          return AppkindThemedIcons.AnyDotNetMin.Id;
        case ApplicationKind.CoreClr:
          return AppkindThemedIcons.CoreclrMin.Id;
        case ApplicationKind.IISExpressApp:
          return AppkindThemedIcons.IisExpressMin.Id;
        case ApplicationKind.IISServer:
          return AppkindThemedIcons.IisMin.Id;
        case ApplicationKind.MetroApp:
          return AppkindThemedIcons.MetroMin.Id;
        case ApplicationKind.StandaloneApp:
          return AppkindThemedIcons.StandaloneMin.Id;
        case ApplicationKind.WcfLibrary:
          return AppkindThemedIcons.WcfMin.Id;
        case ApplicationKind.WindowsService:
          return AppkindThemedIcons.WindowsServiceMin.Id;
        case ApplicationKind.Mono:
          return AppkindThemedIcons.MonoAppMin.Id;
        case ApplicationKind.Unity:
          return AppkindThemedIcons.UnityAppMin.Id;
        case ApplicationKind.UnitTests:
          return AppkindThemedIcons.UnitTestMin.Id;
        case ApplicationKind.Obsolete:
          return AppkindThemedIcons.ObsoleteMin.Id;
        // Callers receive null rather than an exception for an unlisted kind, so they must handle
        // a missing icon.
        default:
          return null;
      }
    }

    /// <summary>
    /// Returns the full-size icon id. Unlike the small variant, CoreClr maps to the generic .NET
    /// icon here, along with AnyProcess and Attach.
    /// </summary>
    public static IconId GetIcon(ApplicationKind applicationKind)
    {
      switch (applicationKind)
      {
        case ApplicationKind.AnyProcess:
          return AppkindThemedIcons.AnyDotNet.Id;
        case ApplicationKind.Attach:
          return AppkindThemedIcons.AnyDotNet.Id;
        case ApplicationKind.CoreClr:
          return AppkindThemedIcons.AnyDotNet.Id;
        case ApplicationKind.IISExpressApp:
          return AppkindThemedIcons.IisExpress.Id;
        case ApplicationKind.IISServer:
          return AppkindThemedIcons.Iis.Id;
        case ApplicationKind.MetroApp:
          return AppkindThemedIcons.MetroApp.Id;
        case ApplicationKind.StandaloneApp:
          return AppkindThemedIcons.StandaloneApp.Id;
        case ApplicationKind.WcfLibrary:
          return AppkindThemedIcons.WcfServiceApp.Id;
        case ApplicationKind.WindowsService:
          return AppkindThemedIcons.WindowsService.Id;
        case ApplicationKind.Mono:
          return AppkindThemedIcons.MonoApp.Id;
        case ApplicationKind.Unity:
          return AppkindThemedIcons.UnityApp.Id;
        case ApplicationKind.UnitTests:
          return AppkindThemedIcons.UnitTest.Id;
        case ApplicationKind.Obsolete:
          return AppkindThemedIcons.Obsolete.Id;
        default:
          return null;
      }
    }

    /// <summary>
    /// Returns user-facing text from the UITexts resources. AnyProcess and Attach get different
    /// names even though they share icons.
    /// </summary>
    public static string GetName(ApplicationKind applicationKind)
    {
      switch (applicationKind)
      {
        case ApplicationKind.StandaloneApp:
          return UITexts.ApplicationKind_Standalone;
        case ApplicationKind.CoreClr:
          return UITexts.ApplicationKind_NetCore;
        case ApplicationKind.AnyProcess:
          return UITexts.ApplicationKind_NetProcess;
        case ApplicationKind.Attach:
          return UITexts.ApplicationKind_AttachedProcess;
        case ApplicationKind.IISExpressApp:
          return UITexts.ApplicationKind_IISExpress;
        case ApplicationKind.IISServer:
          return UITexts.ApplicationKind_IISServer;
        case ApplicationKind.MetroApp:
          return UITexts.ApplicationKind_WindowsStore;
        case ApplicationKind.WcfLibrary:
          return UITexts.ApplicationKind_WCFLibrary;
        case ApplicationKind.WindowsService:
          return UITexts.ApplicationKind_WindowsService;
        case ApplicationKind.UnitTests:
          return UITexts.ApplicationKind_UnitTests;
        case ApplicationKind.Mono:
          return UITexts.ApplicationKind_Mono;
        case ApplicationKind.Unity:
          return UITexts.ApplicationKind_Unity;
        case ApplicationKind.Obsolete:
          return UITexts.ApplicationKind_NoLongerSupported;
        // Unlike the icon lookups, an unknown kind throws here instead of returning null, so
        // display code fails at once on a missing case.
        default:
          throw new ApplicationException("Unknown app kind");
      }
    }
  }
}

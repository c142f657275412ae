/*
 * Supplies the platform-dependent texts and download link for the case where no target frameworks
 * are available. On Windows they refer to the .NET Framework Developer Pack, and on macOS and
 * Linux to Mono. Each of the four methods switches independently on the current runtime platform,
 * so a caller combines message, link, link caption and extra note for that platform.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.HabitatDetector;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.References;
using JetBrains.MelbeTra.Daemon;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions.Parameters
{
    public static class TargetFrameworkParameterHelper
    {
        public static string GetNoTargetFrameworksLink()
        {
            // Only Windows, macOS and Unix have entries, and FreeBSD or any other platform throws.
            // The three sibling methods cover the same set, so adding a platform means changing
            // all four together.
            switch (PlatformUtil.RuntimePlatform)
            {
                case JetPlatform.Windows:
                    return "https://www.microsoft.com/net/targeting";
                case JetPlatform.MacOsX:
                    return "https://www.mono-project.com/download/stable/#download-mac";
                // Unix is treated as Linux here, matching the Linux-specific caption in
                // GetNoTargetFrameworksLinkMessage.
                case JetPlatform.Unix:
                    return "https://www.mono-project.com/download/stable/#download-lin";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static string GetNoTargetFrameworksMessage()
        {
            switch (PlatformUtil.RuntimePlatform)
            {
                case JetPlatform.Windows:
                    return Strings.NETFrameworkDeveloperPackIsNotFound_Text;
                case JetPlatform.MacOsX:
                    // macOS and Linux share one "not found" message. Only the link and its caption
                    // differ between them.
                    return Strings.MonoIsNotFound_Text;
                case JetPlatform.Unix:
                    return Strings.MonoIsNotFound_Text;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static string GetNoTargetFrameworksLinkMessage()
        {
            switch (PlatformUtil.RuntimePlatform)
            {
                case JetPlatform.Windows:
                    return Strings.DownloadNETFrameworkDeveloperPack_Text;
                case JetPlatform.MacOsX:
                    return Strings.DownloadMono_MacOs_Text;
                case JetPlatform.Unix:
                    return Strings.DownloadMono_Linux_Text;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static string GetNoTargetFrameworksLinkMessageAdditions()
        {
            switch (PlatformUtil.RuntimePlatform)
            {
                // The note is the same on every supported platform, yet the switch still throws
                // for unsupported ones, keeping this method's behaviour in line with the other
                // three.
                case JetPlatform.Windows:
                    return Strings.ForBuildingAndRunningApplications_Text;
                case JetPlatform.MacOsX:
                    return Strings.ForBuildingAndRunningApplications_Text;
                case JetPlatform.Unix:
                    return Strings.ForBuildingAndRunningApplications_Text;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

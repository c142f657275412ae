/*
 * Converts between NuGet client and package-management types and the Rd-prefixed protocol model
 * types, using extension methods named ToRd for outgoing values and FromRd for incoming ones.
 * Larger converters are built from smaller ones: package search metadata uses the identity,
 * license, dependency-group, framework, deprecation and vulnerability conversions, and a config
 * file uses the consent, feed and path conversions. Each enum conversion is an explicit switch, so
 * a value with no case throws instead of being cast silently. Null handling differs from method to
 * method: some return null, some return an empty string or list, and others dereference their
 * input directly. The class holds no state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Folders;
using JetBrains.ProjectModel.NuGet.Licenses;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.ProjectModel.NuGet.Searching.Fetching;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Configuration;
using NuGet.Frameworks;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.PackageManagement;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;
using NuGet.ProjectManagement;
using NuGet.Resolver;
using NuGet.Versioning;
using INuGetLogMessage = JetBrains.ProjectModel.NuGet.Logging.INuGetLogMessage;
using Version = System.Version;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  /// <summary>
  /// Static holder of the conversion extensions; overloads share the names ToRd and FromRd and are
  /// chosen by the receiver type.
  /// </summary>
  public static class RiderNuGetRdExtensions
  {
    /// <summary>
    /// Uses Version's default formatting, so the result has as many components as the instance has
    /// set.
    /// </summary>
    public static string ToRd(this Version version)
    {
      return version.ToString();
    }

    /// <summary>
    /// A null version becomes an empty string rather than null, so open range bounds arrive as "".
    /// </summary>
    public static string ToRd(this NuGetVersion version)
    {
      return version != null ? version.ToNormalizedString() : "";
    }

    /// <summary>
    /// Dereferences identity and its Version directly, so a null identity or null Version throws
    /// instead of being mapped.
    /// </summary>
    public static RdNuGetPackageIdentity ToRd(this PackageIdentity identity)
    {
      return new RdNuGetPackageIdentity(identity.Id, identity.Version.ToRd());
    }


    /// <summary>
    /// Maps each wire behavior to the resolver value of the same name; an unknown value throws
    /// ArgumentOutOfRangeException and nothing falls back to a default.
    /// </summary>
    public static DependencyBehavior FromRd(this RdNuGetDependencyBehavior dependencyBehavior)
    {
      switch (dependencyBehavior)
      {
        case RdNuGetDependencyBehavior.Ignore:
          return DependencyBehavior.Ignore;
        case RdNuGetDependencyBehavior.Lowest:
          return DependencyBehavior.Lowest;
        case RdNuGetDependencyBehavior.Highest:
          return DependencyBehavior.Highest;
        case RdNuGetDependencyBehavior.HighestMinor:
          return DependencyBehavior.HighestMinor;
        case RdNuGetDependencyBehavior.HighestPatch:
          return DependencyBehavior.HighestPatch;
        default:
          throw new ArgumentOutOfRangeException(nameof(dependencyBehavior), dependencyBehavior, null);
      }
    }

    /// <summary>
    /// Only three conflict actions have cases; any other incoming value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static FileConflictAction FromRd(this RdNuGetFileConflictAction fileConflictAction)
    {
      switch (fileConflictAction)
      {
        case RdNuGetFileConflictAction.PromptUser:
          return FileConflictAction.PromptUser;
        case RdNuGetFileConflictAction.IgnoreAll:
          return FileConflictAction.IgnoreAll;
        case RdNuGetFileConflictAction.Ignore:
          return FileConflictAction.Ignore;
        default:
          throw new ArgumentOutOfRangeException(nameof(fileConflictAction), fileConflictAction, null);
      }
    }

    /// <summary>
    /// The range goes through the null-tolerant VersionRange conversion, so a dependency with no
    /// range is sent with a null range.
    /// </summary>
    public static RdNuGetPackageDependency ToRd(this PackageDependency dependency)
    {
      return new RdNuGetPackageDependency(dependency.Id, dependency.VersionRange.ToRd());
    }

    /// <summary>
    /// A null range maps to null, and each missing bound maps to "" through the NuGetVersion
    /// overload. For example, a range with minimum 1.0.0 and no maximum becomes ("1.0.0", "").
    /// </summary>
    public static RdNuGetVersionRange ToRd(this VersionRange versionRange)
    {
      return versionRange == null ? null : new RdNuGetVersionRange(versionRange.MinVersion.ToRd(), versionRange.MaxVersion.ToRd());
    }

    /// <summary>
    /// The caller supplies installationPaths; the other fields come from meta, with download totals
    /// and update availability computed by calls on it.
    /// </summary>
    public static RdNuGetSmartMetadata ToRd(this NuGetSmartMetadata meta, List<string> installationPaths)
    {
      // Installed versions call ToNormalizedString directly instead of using the null-safe
      // overload, while an empty icon path becomes null instead of an empty path string.
      return new RdNuGetSmartMetadata(
        meta.Id,
        meta.IconPath.IsEmpty ? null : meta.IconPath.FullPath,
        meta.PrefixReserved,
        meta.InstalledVersions.Select(v => v.ToNormalizedString()).ToList(),
        meta.ImplicitlyInstalledVersions.Select(v => v.ToRd()).ToList(),
        meta.AvailableVersions.Select(v => v.ToRd()).ToList(),
        meta.GetTotalDownloads(),
        meta.IsSuperPopular,
        meta.CanBeUpdated(),
        meta.AutoReferenced,
        meta.Licenses.ToRd(),
        meta.ProjectUri,
        installationPaths
      );
    }

    /// <summary>
    /// The feed id travels with the normalized version string, which lets the receiver tell the
    /// same version in different feeds apart.
    /// </summary>
    public static RdNuGetRemoteVersion ToRd(this NuGetRemoteVersion remoteVersion)
    {
      return new RdNuGetRemoteVersion(remoteVersion.FeedId, remoteVersion.Version.ToNormalizedString());
    }

    /// <summary>
    /// The origins are copied into a new list, so the model does not hold the source enumeration.
    /// </summary>
    public static RdNuGetImplicitVersion ToRd(this NuGetImplicitVersion implicitVersion)
    {
      return new RdNuGetImplicitVersion(
        implicitVersion.Version.ToNormalizedString(),
        implicitVersion.Origins.ToList()
      );
    }

    /// <summary>
    /// Each origin goes through the NuGetImplicitVersion conversion, so one identity can list
    /// several implicit versions, each with its own origins.
    /// </summary>
    public static RdNuGetImplicitPackageIdentity ToRd(this NuGetImplicitPackageIdentity identity)
    {
      return new RdNuGetImplicitPackageIdentity(
        identity.Identity.ToRd(),
        identity.Origins.Select(it => it.ToRd()).ToList()
      );
    }
    
    // MelbeTra disable SuspiciousTypeConversion.Global
    public static RdNuGetPackageMetadata ToRd(this IPackageSearchMetadata meta, bool autoReferenced, List<string> installationPaths, FileSystemPath iconPath, IEnumerable<VulnerabilityInfo> vulnerabilityInfos)
    {
      // A null search result gives a null model rather than an exception.
      if (meta == null) return null;
      
      // Null text fields become "", and an empty icon path becomes null. The publish date uses
      // invariant culture, so month names do not depend on the UI culture. A missing date becomes
      // "".
      return new RdNuGetPackageMetadata(
        meta.Identity.ToRd(),
        meta.Title ?? "",
        meta.Summary ?? "",
        meta.Description ?? "",
        meta.Authors ?? "",
        meta.Owners ?? "",
        iconPath.IsEmpty ? null : iconPath.FullPath,
        meta.PrefixReserved,
        meta.GenerateLicenseLinks().ToRd(),
        meta.ProjectUrl,
        meta.ReportAbuseUrl,
        meta.Tags ?? "",
        meta.DownloadCount,
        meta.DependencySets.Select(g => g.ToRd()).ToList(),
        meta.RequireLicenseAcceptance,
        autoReferenced,
        installationPaths,
        meta.Identity.Version.ToFullString(), 
        meta.Published?.ToString("MMMM dd, yyyy", CultureInfo.InvariantCulture) ?? "",
        NuGetPackageDeprecationMetadataHelper.GetPackageDeprecationMetadata(meta).ToRd(),
        meta.Vulnerabilities.ToRd(vulnerabilityInfos)
      );
    }

    #region Vulnerabilities

    /// <summary>
    /// Converts the package's own advisories first and then appends an entry for each item in
    /// vulnerabilityInfos, so the result is never null, even when the package lists no advisories.
    /// </summary>
    [NotNull]
    private static List<RdNuGetPackageVulnerabilityMetadata> ToRd([CanBeNull] this IEnumerable<PackageVulnerabilityMetadata> vulnerabilities, IEnumerable<VulnerabilityInfo> vulnerabilityInfos)
    {
      // This projection is deferred and is enumerated once, by whichever return runs. An empty
      // Title uses the generic advisory string, and otherwise the title is formatted into the
      // one-argument string.
      var checkmarxVulnerabilities = vulnerabilityInfos.Select(x => new RdNuGetPackageVulnerabilityMetadata(
        title: string.IsNullOrEmpty(x.Title) ? Strings.Checkmarx_advisory : string.Format(Strings.Checkmarx_advisory_1, x.Title),
        advisoryUri: x.AdvisoryUri,
        severity: x.ToRdSeverity()
      ));
      
      // With no package advisories, the result is the additional entries alone.
      if (vulnerabilities == null)
        return new List<RdNuGetPackageVulnerabilityMetadata>(checkmarxVulnerabilities);

      // SelectNotNull drops any null conversions before the additional entries are appended, so
      // the package's own advisories keep their order ahead of them.
      return vulnerabilities.SelectNotNull(v => v.ToRd()).Concat(checkmarxVulnerabilities).ToList();
    }
    
    /// <summary>
    /// The title is built from the host of the advisory URL, so AdvisoryUrl must be non-null here.
    /// </summary>
    private static RdNuGetPackageVulnerabilityMetadata ToRd(this PackageVulnerabilityMetadata vulnerability)
    {
      return new RdNuGetPackageVulnerabilityMetadata(
        title: string.Format(Strings.Advisory_1, vulnerability.AdvisoryUrl.Host),
        advisoryUri: vulnerability.AdvisoryUrl,
        severity: vulnerability.ToRdSeverity()
      );
    }

    /// <summary>
    /// Severity numbers 0 to 3 map in rising order from Low to Critical; for example, 2 becomes
    /// High. Any other number throws.
    /// </summary>
    private static RdNuGetPackageVulnerabilitySeverity ToRdSeverity(this PackageVulnerabilityMetadata metadata)
    {
      switch (metadata.Severity)
      {
        case 0:
          return RdNuGetPackageVulnerabilitySeverity.Low;
        case 1:
          return RdNuGetPackageVulnerabilitySeverity.Moderate;
        case 2:
          return RdNuGetPackageVulnerabilitySeverity.High;
        case 3:
          return RdNuGetPackageVulnerabilitySeverity.Critical;
        default:
          throw new ArgumentOutOfRangeException(nameof(metadata), metadata, null);
      }
    }
    
    /// <summary>
    /// Uses the same 0 to 3 scale as the package advisory overload, so the two sources share one
    /// severity model.
    /// </summary>
    private static RdNuGetPackageVulnerabilitySeverity ToRdSeverity(this VulnerabilityInfo metadata)
    {
      switch (metadata.Severity)
      {
        case 0:
          return RdNuGetPackageVulnerabilitySeverity.Low;
        case 1:
          return RdNuGetPackageVulnerabilitySeverity.Moderate;
        case 2:
          return RdNuGetPackageVulnerabilitySeverity.High;
        case 3:
          return RdNuGetPackageVulnerabilitySeverity.Critical;
        default:
          throw new ArgumentOutOfRangeException(nameof(metadata), metadata, null);
      }
    }
    #endregion
    
    /// <summary>
    /// Each label keeps its text and link as they are; the list is built immediately.
    /// </summary>
    private static List<RdNuGetLicenseLabel> ToRd(this IEnumerable<NuGetLicenseLabel> labels)
    {
      return labels.Select(l => new RdNuGetLicenseLabel(l.Text, l.Link)).ToList();
    }

    /// <summary>
    /// A null deprecation maps to null. Otherwise the reasons are turned into explanatory text by
    /// the helper, and the alternate package goes through its own nullable conversion.
    /// </summary>
    [return: CanBeNull]
    private static RdNuGetPackageDeprecationMetadata ToRd([CanBeNull] this PackageDeprecationMetadata meta)
    {
      return meta == null
        ? null
        : new RdNuGetPackageDeprecationMetadata(
          NuGetPackageDeprecationMetadataHelper.ExplainPackageDeprecationReasons(meta.Reasons.ToList()),
          meta.AlternatePackage.ToRd()
        );
    }

    /// <summary>
    /// An alternate package with no metadata maps to null. Otherwise its id and range become a
    /// dependency model, whose range may itself be null.
    /// </summary>
    [return: CanBeNull]
    private static RdNuGetPackageDependency ToRd([CanBeNull] this AlternatePackageMetadata meta)
    {
      return meta == null
        ? null
        : new RdNuGetPackageDependency(
          meta.PackageId,
          meta.Range.ToRd()
        );
    }
    // MelbeTra restore SuspiciousTypeConversion.Global

    public static RdNuGetPackageDependencyGroup ToRd(this PackageDependencyGroup group)
    {
      // The target framework and every package dependency in the group are converted, keeping the
      // order of the packages.
      return new RdNuGetPackageDependencyGroup(group.TargetFramework.ToRd(), group.Packages.Select(p => p.ToRd()).ToList());
    }

    /// <summary>
    /// The display name and version text come from the UI presentation sections, while the
    /// remaining flags and names are copied from the NuGet framework as they are.
    /// </summary>
    public static RdNuGetFramework ToRd(this NuGetFramework framework)
    {
      // The argument true is passed to GetUIPresentationSections, and both the name and the
      // version text are taken from the sections it returns.
      var sections = TargetFrameworkId.Create(framework).GetUIPresentationSections(true);
      return new RdNuGetFramework(sections.Name,
        FrameworkAndPlatformVersionToString(sections),
        framework.HasProfile,
        framework.Profile,
        framework.DotNetFrameworkName,
        framework.IsPCL,
        framework.IsPackageBased,
        framework.AllFrameworkVersions,
        framework.IsUnsupported,
        framework.IsAgnostic,
        framework.IsAny,
        framework.IsSpecificFramework
      );
    }

    /// <summary>
    /// Joins the framework version and the optional platform into one display string; for example,
    /// "6.0", "Android" and "31.0" give "6.0 (Android 31.0)".
    /// </summary>
    private static string FrameworkAndPlatformVersionToString(TargetFrameworkUIPresentationSections sections)
    {
      var builder = new StringBuilder();
      
      (_, var frameworkVersion, _, var platformName, var platformVersion) = sections;
      
      // Blank or whitespace-only parts are skipped, so a framework with no version and no platform
      // gives "".
      if (!string.IsNullOrEmpty(frameworkVersion) && !string.IsNullOrWhiteSpace(frameworkVersion))
        builder.Append(frameworkVersion);

      // The platform is appended only when it has a name. With no framework version the text
      // starts with a space, as in " (Android)".
      if (!string.IsNullOrEmpty(platformName) && !string.IsNullOrWhiteSpace(platformName))
      {
        builder.Append(" (");
        builder.Append(platformName);
        // The platform version is appended only inside the parentheses, so it never appears
        // without a platform name.
        if (!string.IsNullOrEmpty(platformVersion) && !string.IsNullOrWhiteSpace(platformVersion))
        {
          builder.Append(" ");
          builder.Append(platformVersion);
        }
        
        builder.Append(")");
      }

      // Returns the assembled display text.
      return builder.ToString();
    }
    /// <summary>
    /// Each part is converted on its own. An unknown status, level, context or button value throws
    /// NotSupportedException while the notification is being built.
    /// </summary>
    public static RdNuGetNotification ToRd(this NuGetNotification notification)
    {
      var title = notification.Title;
      var message = notification.Message;
      var status = notification.Status.ToRd();
      var level = notification.Level.ToRd();
      var context = notification.Context.ToRd();
      var buttons = notification.Buttons.Select(x => x.ToRd()).ToList();
      return new RdNuGetNotification(title, message, status, level, context, buttons);
    }

    /// <summary>
    /// Only four button values have cases; any other value throws NotSupportedException, whose
    /// message names the value.
    /// </summary>
    public static RdNuGetNotificationButton ToRd(this NuGetNotificationButton button)
    {
      switch (button)
      {
        case NuGetNotificationButton.Yes:
          return RdNuGetNotificationButton.Yes;
        case NuGetNotificationButton.No:
          return RdNuGetNotificationButton.No;
        case NuGetNotificationButton.Cancel:
          return RdNuGetNotificationButton.Cancel;
        case NuGetNotificationButton.Close:
          return RdNuGetNotificationButton.Close;
        default:
          throw new NotSupportedException($"NugetNotificationButton.ToRd({button})");
      }
    }

    /// <summary>
    /// Carries over whether the notification has been handled, has not been handled yet, or cannot
    /// be handled at all.
    /// </summary>
    public static RdNuGetNotificationStatus ToRd(this NuGetNotificationStatus status)
    {
      switch (status)
      {
        case NuGetNotificationStatus.HasNotBeenHandled:
          return RdNuGetNotificationStatus.HasNotBeenHandled;
        case NuGetNotificationStatus.HasBeenHandled:
          return RdNuGetNotificationStatus.HasBeenHandled;
        case NuGetNotificationStatus.CannotBeHandled:
          return RdNuGetNotificationStatus.CannotBeHandled;
        default:
          throw new NotSupportedException($"NuGetNotificationStatus.ToRd({status})");
      }
    }

    /// <summary>
    /// The four levels map by name one to one, and any other value throws.
    /// </summary>
    public static RdNuGetNotificationLevel ToRd(this NuGetNotificationLevel level)
    {
      switch (level)
      {
        case NuGetNotificationLevel.Informational:
          return RdNuGetNotificationLevel.Informational;
        case NuGetNotificationLevel.HighWarning:
          return RdNuGetNotificationLevel.HighWarning;
        case NuGetNotificationLevel.MediumWarning:
          return RdNuGetNotificationLevel.MediumWarning;
        case NuGetNotificationLevel.LowWarning:
          return RdNuGetNotificationLevel.LowWarning;
        default:
          throw new NotSupportedException($"NuGetNotificationLevel.ToRd({level})");
      }
    }

    /// <summary>
    /// Every context listed maps to the model value of the same name; adding a context without a
    /// case here makes conversion throw.
    /// </summary>
    public static RdNuGetNotificationContext ToRd(this NuGetNotificationContext context)
    {
      switch (context)
      {
        case NuGetNotificationContext.Both:
          return RdNuGetNotificationContext.Both;
        case NuGetNotificationContext.NuGetDialogOnly:
          return RdNuGetNotificationContext.NuGetDialogOnly;
        case NuGetNotificationContext.NuGetDialogOrSolutionExplorer:
          return RdNuGetNotificationContext.NuGetDialogOrSolutionExplorer;
        case NuGetNotificationContext.NotSpecified:
          return RdNuGetNotificationContext.NotSpecified;
        case NuGetNotificationContext.SolutionExplorerOnly:
          return RdNuGetNotificationContext.SolutionExplorerOnly;
        case NuGetNotificationContext.Reopened:
          return RdNuGetNotificationContext.Reopened;
        case NuGetNotificationContext.Resurfaced:
          return RdNuGetNotificationContext.Resurfaced;
        case NuGetNotificationContext.DefaultPackageSourceWasDowngraded:
          return RdNuGetNotificationContext.DefaultPackageSourceWasDowngraded;
        case NuGetNotificationContext.OnlyNuGetConfig:
          return RdNuGetNotificationContext.OnlyNuGetConfig;
        default:
          throw new NotSupportedException($"NuGetNotificationContext.ToRd({context})");
      }
    }

    /// <summary>
    /// The timestamp is sent as its UTC DateTime, which removes the offset so every message shares
    /// one time base.
    /// </summary>
    public static RdNuGetLogMessage ToRd(this INuGetLogMessage message)
    {
      return new RdNuGetLogMessage(
        timestamp: message.Timestamp.UtcDateTime,
        context: message.Context.ToRd(),
        level: message.Level.ToRd(),
        text: message.Text
      );
    }

    /// <summary>
    /// Converts each message in order into a new list.
    /// </summary>
    public static List<RdNuGetLogMessage> ToRd(this IList<INuGetLogMessage> messages)
    {
      return messages.Select(m => m.ToRd()).ToList();
    }

    /// <summary>
    /// NuGetLogContext.Nuget maps to the differently cased RdNuGetLogContext.NuGet, and unknown
    /// contexts throw.
    /// </summary>
    public static RdNuGetLogContext ToRd(this NuGetLogContext context)
    {
      switch (context)
      {
        case NuGetLogContext.Nuget: return RdNuGetLogContext.NuGet;
        case NuGetLogContext.Restore: return RdNuGetLogContext.Restore;
        case NuGetLogContext.PackageConsole: return RdNuGetLogContext.PackageConsole;
        default:
          throw new ArgumentOutOfRangeException(nameof(context), context, null);
      }
    }

    /// <summary>
    /// Six levels map one to one, from Debug to Error.
    /// </summary>
    public static RdNuGetLogLevel ToRd(this NuGetLogLevel level)
    {
      switch (level)
      {
        case NuGetLogLevel.Debug: return RdNuGetLogLevel.Debug;
        case NuGetLogLevel.Verbose: return RdNuGetLogLevel.Verbose;
        case NuGetLogLevel.Information: return RdNuGetLogLevel.Information;
        case NuGetLogLevel.Minimal: return RdNuGetLogLevel.Minimal;
        case NuGetLogLevel.Warning: return RdNuGetLogLevel.Warning;
        case NuGetLogLevel.Error: return RdNuGetLogLevel.Error;
        default:
          throw new ArgumentOutOfRangeException(nameof(level), level, null);
      }
    }

    /// <summary>
    /// A config file with no path sends a null path. The cast to Func selects the NuGetFeed
    /// overload from the group of ToRd methods, and fallback folders are sent as full path strings.
    /// </summary>
    public static RdNuGetConfigFile ToRd(this NuGetConfigFile configFile)
    {
      return new RdNuGetConfigFile(
        configFile.ConfigFilePath?.FullPath,
        configFile.DisplayName,
        configFile.DetailedInfoHeader,
        configFile.RestoreConsent.ToRd(),
        configFile.Feeds.Select((Func<NuGetFeed, RdNuGetFeedDetails>) ToRd).ToList(),
        configFile.GetFallbackFolders().Select(f => f.FullPath).ToList(),
        configFile.GlobalPackagesFolder.ToRd(),
        configFile.RepositoryPath.ToRd()
      );
    }

    /// <summary>
    /// Sends both the raw configured value and the resolved full path, so the receiver can show
    /// what was written and what it resolves to.
    /// </summary>
    private static RdNuGetConfigPathProperty ToRd([NotNull] this NuGetConfigPathProperty property)
    {
      return new RdNuGetConfigPathProperty(property.Raw, property.Effective.FullPath);
    }

    /// <summary>
    /// Copies the three consent flags unchanged.
    /// </summary>
    public static RdNuGetRestoreConsent ToRd(this PackageRestoreConsent consent)
    {
      return new RdNuGetRestoreConsent(consent.IsGranted, consent.IsGrantedInSettings, consent.IsAutomatic);
    }

    /// <summary>
    /// The name is marked as non-localizable text, and a fixed "?" is passed in the sixth position
    /// of the model.
    /// </summary>
    public static RdNuGetFeedDetails ToRd(this NuGetFeed feed)
    {
      return new RdNuGetFeedDetails(
        feed.IsEnabled,
        feed.Name.NON_LOCALIZABLE(),
        feed.Description,
        feed.Url,
        feed.DetailedInfo,
        "?",
        feed.Warning);
    }

    /// <summary>
    /// Builds the package source model field by field, and the credentials may be missing.
    /// </summary>
    public static RdNuGetPackageSource ToRd(this PackageSource source)
    {
      var name = source.Name;
      var uri = source.Source;
      var isOfficial = source.IsOfficial;
      var isMachineWide = source.IsMachineWide;
      var isEnabled = source.IsEnabled;
      // With no credentials the username is null.
      var username = source.Credentials?.Username;
      // The password is wrapped in an RdSecureString only when credentials exist; otherwise the
      // default value is sent.
      var secureString = source.Credentials != null ? new RdSecureString(source.Credentials.Password) : default(RdSecureString);
      // Missing credentials count as a clear-text password, so this flag is true whenever there is
      // no stored password.
      var isPasswordInClearText = source.Credentials == null || source.Credentials.IsPasswordClearText;
      var protocolVersion = source.ProtocolVersion;

      return new RdNuGetPackageSource(name, uri, isOfficial, isMachineWide, isEnabled, username, secureString, isPasswordInClearText, protocolVersion);
    }

    /// <summary>
    /// Maps the requested notification mode, and any value outside Data, Text and Console throws.
    /// </summary>
    public static NuGetNotificationMode FromRd(this RdNuGetNotificationMode mode)
    {
      switch (mode)
      {
        case RdNuGetNotificationMode.Data:
          return NuGetNotificationMode.Data;
        case RdNuGetNotificationMode.Text:
          return NuGetNotificationMode.Text;
        case RdNuGetNotificationMode.Console:
          return NuGetNotificationMode.Console;
        default:
          throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }

    /// <summary>
    /// Only two restore strategies are accepted, and any other incoming value throws.
    /// </summary>
    public static NuGetRestoreStrategy FromRd(this RdNuGetRestoreStrategy strategy)
    {
      switch (strategy)
      {
        case RdNuGetRestoreStrategy.FromDotNet6:
          return NuGetRestoreStrategy.FromDotNet6;
        case RdNuGetRestoreStrategy.FromDotNet7:
          return NuGetRestoreStrategy.FromDotNet7;
        default:
          throw new ArgumentOutOfRangeException(nameof(strategy), strategy, null);
      }
    }

    /// <summary>
    /// Lists the versions found in one feed, keyed by the feed id and normalized to strings.
    /// </summary>
    public static RdNuGetVersionsInFeed ToRd(this NuGetVersionsInFeed versionsInFeed)
    {
      return new RdNuGetVersionsInFeed(versionsInFeed.Feed.FeedId, versionsInFeed.Versions.Select(v => v.ToNormalizedString()).ToList());
    }
    
    /// <summary>
    /// A null feed list gives an empty list, so callers never receive null. Each feed also carries
    /// a flag for whether it is nuget.org.
    /// </summary>
    [NotNull]
    public static List<RdNuGetFeed> ToRd([CanBeNull] this List<NuGetFeed> feeds)
    {
      return feeds == null ? new List<RdNuGetFeed>() : feeds.Select(f => new RdNuGetFeed(f.FeedId, f.Name, f.Url, f.Alias, f.Warning, f.IsNuGetOrg())).ToList();
    }

    /// <summary>
    /// Both the old and the new feed details are reduced to name, URL and enabled state, and the
    /// request carries the origin unchanged.
    /// </summary>
    public static NuGetFeedUpdateRequest FromRd(this RdNuGetConfigUpdateFeedArgs args)
    {
      return new NuGetFeedUpdateRequest(args.Origin, args.OldValue.FromRd(), args.NewValue.FromRd());
    }

    /// <summary>
    /// Only the name, URL and enabled flag are kept; description, detailed info and warning are
    /// dropped.
    /// </summary>
    public static NuGetFeedValue FromRd(this RdNuGetFeedDetails feed)
    {
      return new NuGetFeedValue(feed.Name, feed.Url, feed.IsEnabled);
    }

    /// <summary>
    /// Converts every folder in AllFolders, and the manager passed in supplies the size and
    /// auto-clear mode of each one.
    /// </summary>
    public static List<RdNuGetFolder> ToRd(this NuGetFolders folders, NuGetFolderManager manager)
    {
      return folders.AllFolders.Select(f => f.ToRd(manager)).ToList();
    }
    /// <summary>
    /// Two manager queries run for each folder, so the cost of converting the list grows with the
    /// number of folders.
    /// </summary>
    private static RdNuGetFolder ToRd(this NuGetFolder folder, NuGetFolderManager manager)
    {
      // The path is sent as a full path string, while the size and the auto-clear mode come from
      // the manager.
      return new RdNuGetFolder(folder.Title, folder.Kind.ToRd(), folder.Path.FullPath, manager.GetFolderSize(folder),
        manager.GetFolderAutoClearMode(folder));
    }
    /// <summary>
    /// Maps each folder kind to the model kind of the same name.
    /// </summary>
    private static RdNuGetFolderKind ToRd(this NuGetFolderKind kind)
    {
      switch (kind)
      {
        case NuGetFolderKind.Config: return RdNuGetFolderKind.Config;
        case NuGetFolderKind.GlobalPackages: return RdNuGetFolderKind.GlobalPackages;
        case NuGetFolderKind.HttpCache: return RdNuGetFolderKind.HttpCache;
        case NuGetFolderKind.PluginsCache: return RdNuGetFolderKind.PluginsCache;
        case NuGetFolderKind.Temp: return RdNuGetFolderKind.Temp;
        case NuGetFolderKind.SolutionPackages: return RdNuGetFolderKind.SolutionPackages;
        case NuGetFolderKind.FallbackPackageFolder: return RdNuGetFolderKind.FallbackPackageFolder;
        case NuGetFolderKind.NuGetFallbackFolder: return RdNuGetFolderKind.NuGetFallbackFolder;
        case NuGetFolderKind.ReferenceAssembly: return RdNuGetFolderKind.ReferenceAssembly;
        // Any kind after the last listed case throws ArgumentOutOfRangeException.
        case NuGetFolderKind.GlobalJsonFallbackFolder:
          return RdNuGetFolderKind.GlobalJsonFallbackFolder;
        default:
          throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
      }
    }
  }
}

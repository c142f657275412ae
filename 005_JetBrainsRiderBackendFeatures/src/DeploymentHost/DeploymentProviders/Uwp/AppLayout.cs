/*
 * Turns an MSBuild-style XML tree of PropertyGroup and ItemGroup elements into an AppLayout made
 * of the app's properties, its manifest, its packaged files and its resolved SDK references.
 * LoadAppLayout walks the root's direct children and passes each recognised element to the
 * matching Load method. Each Load method reads known child elements by local name and ignores any
 * others. Every loaded object keeps the XElement it came from. Paths and dates go through shared
 * private helpers: path text is percent-unescaped before it is parsed, and dates must match
 * ModifiedDateFormat exactly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders.Uwp;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
    /// <summary>
    /// Immutable bundle of what LoadAppLayout found. When it is built there, the manifest and
    /// properties are non-null, while the file and reference sequences may be empty.
    /// </summary>
    public class AppLayout
    {
        public AppXManifest AppxManifest { get;}
        public AppProperties AppProperties { get;}
        public IEnumerable<AppxPackageFile> AppxPackagedFiles { get;}
        public IEnumerable<ResolvedSDKReference> ResolvedSDKReferences { get; }

        public AppLayout(AppXManifest appxManifest, AppProperties appProperties, IEnumerable<AppxPackageFile> appxPackagedFiles, IEnumerable<ResolvedSDKReference> resolvedSDKReferences)
        {
            AppxManifest = appxManifest;
            AppProperties = appProperties;
            AppxPackagedFiles = appxPackagedFiles;
            ResolvedSDKReferences = resolvedSDKReferences;
        }
    }
    
    public static class AppLayoutEx
    {
        /// <summary>
        /// Exact format for Modified values, read in the invariant culture: exactly three fraction
        /// digits, a literal T between date and time, and no time-zone suffix. Text with fewer
        /// fraction digits or with a zone suffix makes ToDate throw.
        /// </summary>
        public const string ModifiedDateFormat = "yyyy-MM-ddTHH:mm:ss.fff";
        
        /// Loads app layout replying on project's build information
        [CanBeNull]
        public static AppLayout LoadAppLayout([NotNull] this XElement rootElement, Action<AppxRecipe.Message> outputConsumer = null)
        {
            // Both stay null unless a matching element is found and loads. Each later
            // PropertyGroup or AppXManifest element replaces the earlier value, even when the new
            // value is null.
            AppXManifest appxManifest = null;
            AppProperties appProperties = null;
            var appxPackagedFiles = new List<AppxPackageFile>();
            var resolvedSdkReferences = new List<ResolvedSDKReference>();

            // Only direct children of the root, and direct children of each ItemGroup, are
            // examined. They are matched by local name, so any namespace is accepted, and other
            // elements are skipped.
            foreach (var xElement in rootElement.Elements())
            {
                var name = xElement.Name.LocalName;
                switch (name)
                {
                    case "PropertyGroup":
                        appProperties = LoadAppProperties(xElement);
                        break;
                    case "ItemGroup":
                        foreach (var element in xElement.Elements())
                            switch (element.Name.LocalName)
                            {
                                case "AppXManifest":
                                    appxManifest = LoadAppxManifest(element);
                                    break;
                                case "AppxPackagedFile":
                                    appxPackagedFiles.Add(LoadAppxFile(element, outputConsumer));
                                    break;
                                case "ResolvedSDKReference":
                                    resolvedSdkReferences.Add(LoadResolvedSDKReference(element));
                                    break;
                            }
                        break;
                }
            }

            // A layout needs both properties, which require a LayoutDir, and a manifest whose file
            // exists. If either is missing the result is null, whatever files and references were
            // collected.
            if (appProperties != null && appxManifest != null)
                return new AppLayout(appxManifest, appProperties, appxPackagedFiles, resolvedSdkReferences);

            return null;
        }

        [NotNull]
        public static AppxPackageFile LoadAppxFile([NotNull] this XElement element, Action<AppxRecipe.Message> outputConsumer = null)
        {
            // Null when the Include attribute is absent; the item is still built, just without a
            // source path.
            var appxFileSource = element.Attribute("Include")?.Value.ToAbsolutePath();
            // PackagePath defaults to empty and Modified to null when those children are absent. A
            // Modified value that does not match ModifiedDateFormat throws.
            var appxPackagePath = RelativePath.Empty;
            DateTime? appxLastModifiedTimeUtc = null;

            foreach (var inElement in element.Elements())
            {
                var name = inElement.Name.LocalName;
                switch (name)
                {
                    case "PackagePath":
                        appxPackagePath = inElement.Value.ToRelativePath();
                        break;
                    case "Modified":
                        appxLastModifiedTimeUtc = inElement.Value.ToDate();
                        break;
                }
            }

            // A missing consumer becomes a no-op lambda, so AppxPackageFile always receives a
            // delegate it can call.
            return new AppxPackageFile(appxFileSource, appxPackagePath, appxLastModifiedTimeUtc, element, outputConsumer ?? (_ =>{}));
        }

        [NotNull]
        public static ResolvedSDKReference LoadResolvedSDKReference([NotNull] this XElement element)
        {
            // These defaults stay in place for any child element that is absent.
            string name = null;
            Version version = null;
            PackageArchitecture architecture = PackageArchitecture.UNKNOWN;
            string frameworkIdentity = null;
            FileSystemPath appxLocation = null;

            foreach (var inElement in element.Elements())
            {
                switch (inElement.Name.LocalName)
                {
                    case "Name":
                        name = inElement.Value;
                        break;
                    case "Version":
                        version = Version.Parse(inElement.Value);
                        break;
                    case "Architecture":
                        // Upper-casing lets lower-case text match upper-case member names. On
                        // failure, Enum.TryParse sets architecture to
                        // default(PackageArchitecture), which need not be UNKNOWN; the returned
                        // flag is ignored.
                        Enum.TryParse(inElement.Value.ToUpper(), out architecture);
                        break;
                    case "FrameworkIdentity":
                        // Percent escapes are decoded, so %20 in the text becomes a space.
                        frameworkIdentity = Uri.UnescapeDataString(inElement.Value);
                        break;
                    case "AppxLocation":
                        appxLocation = inElement.Value.ToAbsolutePath();
                        break;
                }
            }

            return new ResolvedSDKReference(name, version, architecture, frameworkIdentity, appxLocation, element);
        }
        
        [CanBeNull]
        public static AppXManifest LoadAppxManifest([NotNull] this XElement element)
        {
            FileSystemPath appxManifestSource = element.Attribute("Include")?.Value.ToAbsolutePath();
            // No manifest is produced unless Include is present and names an existing file.
            // LoadAppLayout then has no manifest and returns null.
            if (appxManifestSource == null || !appxManifestSource.ExistsFile)
                return null;

            var appxManifestPackagePath = RelativePath.Empty;
            DateTime? appxManifestLastModifiedTimeUtc = null;
            var isReRegisterAppIfChanged = false;

            foreach (var inElement in element.Elements())
            {
                switch (inElement.Name.LocalName)
                {
                    case "PackagePath":
                        appxManifestPackagePath = inElement.Value.ToRelativePath();
                        break;
                    case "Modified":
                        appxManifestLastModifiedTimeUtc = inElement.Value.ToDate();
                        break;
                    case "ReRegisterAppIfChanged":
                        // bool.Parse accepts True or False in any letter case and throws on
                        // anything else.
                        isReRegisterAppIfChanged = bool.Parse(inElement.Value);
                        break;
                }
            }

            return new AppXManifest(appxManifestSource.NotNull("source"),appxManifestPackagePath, isReRegisterAppIfChanged, appxManifestLastModifiedTimeUtc, element);
        }
        
        /// Loads app properties from project output file.
        [CanBeNull]
        public static AppProperties LoadAppProperties([NotNull] this XElement element)
        {
            // Strings default to empty, and the version and JIT flag default to null, so absent
            // children still leave usable values; only LayoutDir is required.
            FileSystemPath layoutDir = null;
            var registeredManifestChecksum = string.Empty;
            var registeredPackageMoniker = string.Empty;
            var registeredUserModeAppId = string.Empty;
            var registeredPackageId = string.Empty;
            var registeredPackagePublisher = string.Empty;
            Version registeredVersion = null;
            bool? jitOptimizationSuppressed = null;
            var packageArchitecture = PackageArchitecture.UNKNOWN;
            var identityName = String.Empty;

            foreach (var inElement in element.Elements())
            {
                switch (inElement.Name.LocalName)
                {
                    case "LayoutDir":
                        layoutDir = inElement.Value.ToAbsolutePath();
                        break;
                    case "RegisteredManifestChecksum":
                        registeredManifestChecksum = inElement.Value;
                        break;
                    case "RegisteredPackageMoniker":
                        registeredPackageMoniker = inElement.Value;
                        break;
                    case "RegisteredUserModeAppID":
                        registeredUserModeAppId = inElement.Value;
                        break;
                    case "RegisteredPackageID":
                        registeredPackageId = inElement.Value;
                        break;
                    case "RegisteredPackagePublisher":
                        registeredPackagePublisher = inElement.Value;
                        break;
                    case "RegisteredVersion":
                        // Unlike the SDK reference loader, an unparsable version here leaves
                        // RegisteredVersion null instead of throwing.
                        Version.TryParse(inElement.Value, out registeredVersion);
                        break;
                    case "JitOptimizationSuppressed":
                        // Throws unless the text is True or False in any case; when the element is
                        // absent the flag stays null.
                        jitOptimizationSuppressed = bool.Parse(inElement.Value);
                        break;
                    case "PackageArchitecture":
                        // Same upper-casing as for SDK references; unparsable text leaves the
                        // enum's default value, not necessarily UNKNOWN.
                        Enum.TryParse(inElement.Value.ToUpper(), out packageArchitecture);
                        break;
                    case "PackageIdentityName":
                        identityName = inElement.Value;
                        break;
                }
            }
            
            // Without a LayoutDir the group is not treated as app properties, and null is
            // returned.
            return layoutDir == null
                ? null
                : new AppProperties(layoutDir, packageArchitecture, identityName, registeredManifestChecksum, registeredPackageMoniker, registeredUserModeAppId, registeredPackageId, registeredPackagePublisher, registeredVersion, jitOptimizationSuppressed, element);
        }

        [NotNull]
        private static FileSystemPath ToAbsolutePath([NotNull]this string value)
        {
            // Percent escapes are decoded before parsing, so a segment written as My%20App is read
            // as My App.
            return FileSystemPath.TryParse(Uri.UnescapeDataString(value));
        }
        
        [NotNull]
        private static RelativePath ToRelativePath([NotNull]this string value)
        {
            return RelativePath.TryParse(Uri.UnescapeDataString(value));
        }
        
        private static DateTime ToDate([NotNull]this string value)
        {
            // Any text not matching ModifiedDateFormat exactly throws FormatException.
            return DateTime.ParseExact(value, ModifiedDateFormat, CultureInfo.InvariantCulture);
        }
    }
}

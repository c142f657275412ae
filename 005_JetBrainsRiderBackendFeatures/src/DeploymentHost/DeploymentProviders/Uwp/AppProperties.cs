/*
 * Holds an app's layout directory and its registration details, together with the XElement they
 * were read from. Two update methods overwrite the registration fields, either from another
 * AppProperties or from an installed app's descriptor, and then call UpdateXml. UpdateXml writes
 * the seven Registered* and JitOptimizationSuppressed values back into that element, so a
 * serialized tree reflects the new state. PackageArchitecture and PackageIdentityName change only
 * in memory, and LayoutDir never changes after construction.
 */
using System;
using System.Xml.Linq;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
    public class AppProperties
    {
        /// <summary>
        /// The group element this object was read from. UpdateXml edits it in place, so it must be
        /// non-null before either update method is called.
        /// </summary>
        private readonly XElement myXElement;
        public FileSystemPath LayoutDir { get; }
        public PackageArchitecture PackageArchitecture { get; private set; }
        public string PackageIdentityName { get; private set; }
        public string RegisteredManifestChecksum { get; private set; }
        public string RegisteredPackageMoniker { get; private set; }
        public string RegisteredUserModeAppID { get; private set; }
        public string RegisteredPackageID { get; private set; }
        public string RegisteredPackagePublisher { get; private set; }
        public Version RegisteredVersion { get; private set; }
        public bool? JitOptimizationSuppressed { get; private set; }

        public AppProperties(FileSystemPath layoutDir, PackageArchitecture packageArchitecture, string packageIdentityName, string registeredManifestChecksum, string registeredPackageMoniker,
            string registeredUserModeAppID, string registeredPackageID, string registeredPackagePublisher, Version registeredVersion, bool? jitOptimizationSuppressed,
            XElement xElement)
        {
            LayoutDir = layoutDir;
            PackageArchitecture = packageArchitecture;
            PackageIdentityName = packageIdentityName;
            RegisteredManifestChecksum = registeredManifestChecksum;
            RegisteredPackageMoniker = registeredPackageMoniker;
            RegisteredUserModeAppID = registeredUserModeAppID;
            RegisteredPackageID = registeredPackageID;
            RegisteredPackagePublisher = registeredPackagePublisher;
            RegisteredVersion = registeredVersion;
            JitOptimizationSuppressed = jitOptimizationSuppressed;
            myXElement = xElement;
        }

        /// <summary>
        /// Copies every property except LayoutDir from the given instance and then rewrites the
        /// XML. The argument must be non-null.
        /// </summary>
        public void LoadRegistrationDateFrom(AppProperties appProperties)
        {
            PackageArchitecture = appProperties.PackageArchitecture;
            PackageIdentityName = appProperties.PackageIdentityName;
            RegisteredManifestChecksum = appProperties.RegisteredManifestChecksum;
            RegisteredPackageMoniker = appProperties.RegisteredPackageMoniker;
            RegisteredUserModeAppID = appProperties.RegisteredUserModeAppID;
            RegisteredPackageID = appProperties.RegisteredPackageID;
            RegisteredPackagePublisher = appProperties.RegisteredPackagePublisher;
            RegisteredVersion = appProperties.RegisteredVersion;
            JitOptimizationSuppressed = appProperties.JitOptimizationSuppressed;

            UpdateXml();
        }

        /// <summary>
        /// Maps the descriptor onto the registration fields: Name becomes RegisteredPackageID,
        /// FullName becomes the moniker, and AppUserModelId becomes the user-mode app ID. The JIT
        /// flag is forced to true, and the checksum comes from the caller rather than the
        /// descriptor.
        /// </summary>
        public void UpdateFromRegisteredApp(string manifestChecksum, RegisteredAppDescriptor registeredRegisteredAppDescriptor)
        {
            RegisteredPackageID = registeredRegisteredAppDescriptor.Name;
            RegisteredPackageMoniker = registeredRegisteredAppDescriptor.FullName;
            RegisteredVersion = registeredRegisteredAppDescriptor.Version;
            PackageArchitecture = registeredRegisteredAppDescriptor.PackageArchitecture;
            RegisteredPackagePublisher = registeredRegisteredAppDescriptor.Publisher;
            RegisteredUserModeAppID = registeredRegisteredAppDescriptor.AppUserModelId;
            JitOptimizationSuppressed = true;
            RegisteredManifestChecksum = manifestChecksum;

            UpdateXml();
        }

        private void UpdateXml()
        {
            // Each flag starts true and is cleared when its element is found. A flag that is still
            // true after the loop means that element is absent, so it is appended below.
            var nullManifestChecksum = true;
            var registeredPackageIdAdded = true;
            var registeredPackageMonikerAdded = true;
            var registeredVersionAdded = true;
            var registeredPackagePublisherAdded = true;
            var registeredUserModeAppIdAdded = true;
            var jitOptimizationSuppressedAdded = true;

            // Elements are matched by local name, so every duplicate of a known element gets the
            // same new value. Setting Value replaces the element's content with text.
            foreach (var inElement in myXElement.Elements())
            {
                switch (inElement.Name.LocalName)
                {
                    case "RegisteredManifestChecksum":
                        nullManifestChecksum = false;
                        inElement.Value = RegisteredManifestChecksum;
                        break;
                    case "RegisteredPackageMoniker":
                        registeredPackageMonikerAdded = false;
                        inElement.Value = RegisteredPackageMoniker;
                        break;
                    case "RegisteredUserModeAppID":
                        registeredUserModeAppIdAdded = false;
                        inElement.Value = RegisteredUserModeAppID;
                        break;
                    case "RegisteredPackageID":
                        registeredPackageIdAdded = false;
                        inElement.Value = RegisteredPackageID;
                        break;
                    case "RegisteredPackagePublisher":
                        registeredPackagePublisherAdded = false;
                        inElement.Value = RegisteredPackagePublisher;
                        break;
                    case "RegisteredVersion":
                        registeredVersionAdded = false;
                        // An unset version is written as an empty string, so the element is
                        // written empty rather than throwing.
                        inElement.Value = RegisteredVersion?.ToString() ?? string.Empty;
                        break;
                    case "JitOptimizationSuppressed":
                        jitOptimizationSuppressedAdded = false;
                        // A nullable bool's ToString gives True or False, or an empty string when
                        // the flag is unset, so a null flag produces an empty element.
                        inElement.Value = JitOptimizationSuppressed.ToString().Capitalize();
                        break;
                }
            }

            // Appended elements take the group element's namespace, so they serialize as siblings
            // of the existing elements instead of landing in no namespace.
            if (nullManifestChecksum)
                myXElement.Add(new XElement(XName.Get("RegisteredManifestChecksum", myXElement.Name.NamespaceName), RegisteredManifestChecksum));

            if (registeredPackageMonikerAdded)
                myXElement.Add(new XElement(XName.Get("RegisteredPackageMoniker", myXElement.Name.NamespaceName), RegisteredPackageMoniker));

            if (registeredUserModeAppIdAdded)
                myXElement.Add(new XElement(XName.Get("RegisteredUserModeAppID", myXElement.Name.NamespaceName), RegisteredUserModeAppID));

            if (registeredPackageIdAdded)
                myXElement.Add(new XElement(XName.Get("RegisteredPackageID", myXElement.Name.NamespaceName), RegisteredPackageID));

            if (registeredPackagePublisherAdded)
                myXElement.Add(new XElement(XName.Get("RegisteredPackagePublisher", myXElement.Name.NamespaceName), RegisteredPackagePublisher));

            if (registeredVersionAdded)
                myXElement.Add(new XElement(XName.Get("RegisteredVersion", myXElement.Name.NamespaceName), RegisteredVersion?.ToString() ?? string.Empty));

            if (jitOptimizationSuppressedAdded)
                myXElement.Add(new XElement(XName.Get("JitOptimizationSuppressed", myXElement.Name.NamespaceName), JitOptimizationSuppressed.ToString().Capitalize()));
        }
    }
}

/*
 * Immutable description of an installed app package: its identity names, version, architecture,
 * publisher, install location and app user model ID, all set once in the constructor.
 * AppProperties.UpdateFromRegisteredApp copies six of these values into its registration data.
 * Nothing here validates or parses the values; they are stored exactly as given.
 */
using System;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
    public class RegisteredAppDescriptor
    {
        public string Name { get; }
        public string FamilyName { get; }
        public string FullName { get; }
        public Version Version { get; }
        public PackageArchitecture PackageArchitecture { get; }
        public string Publisher { get; }
        public string PublisherId { get; }
        public FileSystemPath InstalledLocation { get; }
        public string AppUserModelId { get; }

        public RegisteredAppDescriptor(string name, string familyName, string fullName, Version version, PackageArchitecture packageArchitecture, string publisher, string publisherId,
            FileSystemPath installedLocation, string appUserModelId)
        {
            Name = name;
            FamilyName = familyName;
            FullName = fullName;
            Version = version;
            PackageArchitecture = packageArchitecture;
            Publisher = publisher;
            PublisherId = publisherId;
            InstalledLocation = installedLocation;
            AppUserModelId = appUserModelId;
        }
    }
}

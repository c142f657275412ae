/*
 * Holds the details of a resolved SDK reference: its name, version, architecture, framework
 * identity, appx location and the XML element it came from. All of them are set once by the
 * constructor and are read-only afterwards. Install only writes a console line naming the
 * reference.
 */
using System;
using System.Xml.Linq;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
    public class ResolvedSDKReference
    {
        public string Name { get; }
        public Version Version { get; }
        public PackageArchitecture Architecture { get; }
        public string FrameworkIdentity { get; }
        public FileSystemPath AppxLocation { get; }
        /// <summary>
        /// Keeps the XML element given to the constructor, so callers can read other data from the
        /// reference's source element.
        /// </summary>
        public XElement XElement { get; }

        public ResolvedSDKReference(string name, Version version, PackageArchitecture architecture, string frameworkIdentity,
            FileSystemPath appxLocation, XElement xElement)
        {
            Name = name;
            Version = version;
            Architecture = architecture;
            FrameworkIdentity = frameworkIdentity;
            AppxLocation = appxLocation;
            XElement = xElement;
        }

        public void Install()
        {
            Console.WriteLine("Installation stub " + Name);
        }
    }
}

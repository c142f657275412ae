/*
 * Finds Android SDK, NDK and JDK directories on Unix-like systems. Each kind is searched in the
 * same order. First comes the "path" attribute of the matching element in monodroid-config.xml
 * under HOME/.config/xbuild, then directories derived from PATH, and, for JDKs only, two fixed
 * layouts under the user profile's .local/share/JetBrains/jdk8. Every candidate is validated
 * before it is yielded, so the base class's Get...Path helpers return the first valid one in this
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
    public class AndroidKitsUnixHelper : AndroidKitsHelper
    {
        public override IEnumerable<string> GetAllAndroidSdks()
        {            
            var anyCmd = GetElementAttributeFromFile(GetMacDefaultConfigurationLocation(), "android-sdk", "path");
            if (ValidateSdkUsingAdb(anyCmd))
                yield return anyCmd;
            
            foreach (var adb in FindDirectoryOfExecutableInPath(AdbName))
            {
                // The PATH entry holding adb is platform-tools itself, so its parent is the SDK
                // root; for example /sdk/platform-tools becomes /sdk, which the validator then
                // checks for platform-tools/adb.
                var directory = Path.GetDirectoryName(adb);
                if (ValidateSdkUsingAdb(directory))
                    yield return directory;
            }
        }

        public override IEnumerable<string> GetAllAndroidNdks()
        {
            var anyCmd = GetElementAttributeFromFile(GetMacDefaultConfigurationLocation(), "android-ndk", "path");
            if (ValidateNdkUsingNdkStack(anyCmd))
                yield return anyCmd;

                        foreach (var ndkStack in FindDirectoryOfExecutableInPath(NdkStackName))
            {
                // ndk-stack sits at the NDK root, so the PATH entry itself is validated without
                // taking its parent.
                if (ValidateNdkUsingNdkStack(ndkStack))
                    yield return ndkStack;
            }
        }

        public override IEnumerable<string> GetAllJdks()
        {
            var libCmd = GetElementAttributeFromFile(GetMacDefaultConfigurationLocation(), "java-sdk", "path");
            if (ValidateJdkUsingJarSigner(libCmd))
                yield return libCmd;
            
            foreach (var jarSigner in FindDirectoryOfExecutableInPath(JarSignerName))
            {
                // The PATH entry holding jarsigner is the JDK's bin directory; for example
                // /jdk/bin becomes /jdk, which the validator checks for bin/jarsigner.
                var directory = Path.GetDirectoryName(jarSigner);
                if (ValidateJdkUsingJarSigner(directory))
                    yield return directory;
            }

            // Two layouts under this root are tried: first with an extra jdk folder, then directly
            // under it.
            var jetBrainsJdkRoot = FileSystemPathEx.Combine(Environment.SpecialFolder.UserProfile, (RelativePath) ".local") / "share" / "JetBrains" / "jdk8";
            var libJreCmd = (jetBrainsJdkRoot / "jdk" / "Contents" / "Home").FileAccessPath;
            if (ValidateJdkUsingJarSigner(libJreCmd))
                yield return libJreCmd;

            var libJreCommand = (jetBrainsJdkRoot / "Contents" / "Home").FileAccessPath;
            if (ValidateJdkUsingJarSigner(libJreCommand))
                yield return libJreCommand;
        }
        
        /// <summary>
        /// Returns an empty string when the file is absent or when the loaded document, its root,
        /// the element or the attribute is missing.
        /// </summary>
        [NotNull]
        private static string GetElementAttributeFromFile(VirtualFileSystemPath path, string elementName, string elementAttribute)
            {
                if(!path.ExistsFile)
                    return "";
                return XDocumentUtil.Load(path, LoadOptions.PreserveWhitespace)?.Root
                           ?.Element(elementName)
                           ?.Attribute(elementAttribute)?.Value ??
                       "";
            }

            /// <summary>
            /// When HOME is unset, an empty path in the solution context is returned instead of a
            /// path to the config file.
            /// </summary>
            private static VirtualFileSystemPath GetMacDefaultConfigurationLocation()
            {
                var home = Environment.GetEnvironmentVariable("HOME");
                if (home != null)
                    return VirtualFileSystemPath.TryParse(home + "/.config/xbuild/monodroid-config.xml", InteractionContext.Local);
                return VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);
            }
    }
}

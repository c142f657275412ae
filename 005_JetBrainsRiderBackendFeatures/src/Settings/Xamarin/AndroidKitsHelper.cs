/*
 * Base class for locating Android SDK, Android NDK and JDK installations. Subclasses enumerate
 * candidate directories, and the Get...Path helpers return the first candidate or null. The
 * protected validators accept a directory only if it holds the expected tool: adb under
 * platform-tools, ndk-stack at the root, or jarsigner under bin. A tool counts as present if any
 * of its name variants exists as a file; the variants come from PATHEXT, or from .exe, .cmd and
 * .bat when PATHEXT is unset or empty. FindDirectoryOfExecutableInPath applies the same check to
 * each PATH entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
    public abstract class AndroidKitsHelper
    {
        /// <summary>
        /// FirstOrDefault stops after the first candidate, so the lazy enumerators behind these
        /// helpers do no validation beyond the first match.
        /// </summary>
        [CanBeNull] public string GetAndroidSdkPath() => GetAllAndroidSdks().FirstOrDefault();
        [CanBeNull] public string GetAndroidNdkPath() => GetAllAndroidNdks().FirstOrDefault();
        [CanBeNull] public string GetJdkPath() => GetAllJdks().FirstOrDefault();

        public abstract IEnumerable<string> GetAllAndroidSdks();
        public abstract IEnumerable<string> GetAllAndroidNdks();
        public abstract IEnumerable<string> GetAllJdks();

        private const string AndroidSdkPlatformToolsName = "platform-tools";
        private const string BinName = "bin";
        protected const string NdkStackName = "ndk-stack";
        protected const string AdbName = "adb";
        protected const string JarSignerName = "jarsigner";

        /// <summary>
        /// Fallback name variants used when PATHEXT provides none: the bare name, then .exe, .cmd
        /// and .bat.
        /// </summary>
        private IEnumerable<string> GetDefaultExecutables(string executableName) {
            return new List<string> {executableName, executableName + ".exe", executableName + ".cmd", executableName + ".bat"};
        }

        protected bool ValidateSdkUsingAdb(string pathString)
        {
            var path = FileSystemPath.TryParse(pathString);
            // The root must exist before the platform-tools subdirectory is checked.
            if (!path.ExistsDirectory)
                return false;
            var platform = path.Combine(AndroidSdkPlatformToolsName);
            return platform.ExistsDirectory
                   && IsDirectoryContainsExecutable(AdbName, platform.FullPath);
        }

        protected bool ValidateNdkUsingNdkStack(string pathString)
        {
            var path = FileSystemPath.TryParse(pathString);
            return path.ExistsDirectory
                   && IsDirectoryContainsExecutable(NdkStackName, path.FullPath);
        }

        protected bool ValidateJdkUsingJarSigner(string pathString)
        {
            var path = FileSystemPath.TryParse(pathString);
            if (!path.ExistsDirectory)
                return false;
            var bin = path.Combine(BinName);
            return bin.ExistsDirectory
                   && IsDirectoryContainsExecutable(JarSignerName, bin.FullPath);
        }

        /// <summary>
        /// Yields the PATH entries themselves, in PATH order, not paths to the executable; an entry
        /// listed twice in PATH is yielded twice.
        /// </summary>
        protected IEnumerable<string> FindDirectoryOfExecutableInPath([NotNull] string executable)
        {
            var variablesInPath = ParseEnvironmentVariable("PATH");
            foreach (var variable in variablesInPath)
            {
                if (IsDirectoryContainsExecutable(executable, variable))
                    yield return variable;
            }
        }

        /// <summary>
        /// Returns true at the first variant that exists as a file in the directory, and false if
        /// none does.
        /// </summary>
        private bool IsDirectoryContainsExecutable(string executable, string directory)
        {
            foreach (var path in GetPossibleExecutables(executable))
            {
                if (File.Exists(Path.Combine(directory, path)))
                    return true;
            }
            
            return false;
        }

        private IEnumerable<string> GetPossibleExecutables(string executableName)
        {
            // The bare name always comes first, so a tool with no extension, as on Unix, is found
            // whatever PATHEXT holds.
            yield return executableName;

            var variables = ParseEnvironmentVariable("PATHEXT");
            if (CollectionUtil.IsEmpty(variables))
            {
                foreach (var variable in GetDefaultExecutables(executableName))
                    yield return variable;
            }
            else
            {
                // Path.ChangeExtension appends the entry when the name has no dot; for example,
                // "adb" with ".EXE" becomes "adb.EXE".
                foreach (var variable in variables)
                    yield return Path.ChangeExtension(executableName, variable);
            }
        }
        
        [NotNull]
        private static string[] ParseEnvironmentVariable([NotNull] string variableName)
        {
            var environmentVariable = Environment.GetEnvironmentVariable(variableName);
            if (environmentVariable == null)
                return new string[0];
            
            // Path.PathSeparator is ':' on Unix and ';' on Windows; empty entries are dropped, so
            // a value made only of separators parses to an empty array.
            return environmentVariable.Split(new[] {Path.PathSeparator}, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

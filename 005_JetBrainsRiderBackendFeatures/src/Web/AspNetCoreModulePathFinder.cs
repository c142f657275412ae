/*
 * Finds ASP.NET Core Module DLLs for IIS Express and full IIS on Windows, and returns only the
 * candidate paths that exist as files. FindExistingModules calls itself to narrow its inputs: an
 * Any bitness becomes a 32-bit call then a 64-bit call, and an Any version becomes a Version2 call
 * then a Version1 call. Each narrowed call builds up to two candidates: one under the IIS Express
 * binary's folder and one under the system or Program Files IIS folders. The two static helpers
 * build those candidate paths, and the method then keeps only the paths that exist. On other
 * operating systems nothing is probed and the list is empty.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Util;
using ModuleVersion = JetBrains.Rider.Backend.Features.Web.AspNetCoreModulePathFinder.AspNetCoreModuleVersion;

namespace JetBrains.Rider.Backend.Features.Web
{
    [ShellComponent]
    public class AspNetCoreModulePathFinder
    {
        /// <summary>
        /// Any is expanded only inside FindExistingModules, into Version2 then Version1. The path
        /// helpers treat every value other than Version2 as the aspnetcore.dll case.
        /// </summary>
        public enum AspNetCoreModuleVersion
        {
            Any = 0, // aspnetcore.dll, aspnetcorev2.dll
            Version1 = 1, // aspnetcore.dll
            Version2 = 2, // aspnetcorev2.dll
        }

        /// <summary>
        /// Result order follows the recursion. For Any/Any it is the 32-bit V2 paths, then 32-bit
        /// V1, then 64-bit V2, then 64-bit V1, with the IIS Express candidate before the IIS
        /// candidate within each group.
        /// </summary>
        public FrugalLocalList<FileSystemPath> FindExistingModules(
            WebServerPathFinders.IisExpressKind moduleKind,
            ModuleVersion moduleVersion)
        {
            // Outside Windows the method returns before touching any path.
            if (!PlatformUtil.IsRunningUnderWindows) return new FrugalLocalList<FileSystemPath>();

            var possibleLocations = new FrugalLocalList<FileSystemPath>();
            switch (moduleKind)
            {
                case WebServerPathFinders.IisExpressKind.Any:
                {
                    var modules32 = FindExistingModules(WebServerPathFinders.IisExpressKind.Only32Bit, moduleVersion);
                    possibleLocations.AddRange(ref modules32);
                    var modules64 = FindExistingModules(WebServerPathFinders.IisExpressKind.Only64Bit, moduleVersion);
                    possibleLocations.AddRange(ref modules64);

                    break;
                }

                case WebServerPathFinders.IisExpressKind.Only32Bit:
                {
                    // V2 is queried before V1, so V2 modules come first in the result.
                    if (moduleVersion is ModuleVersion.Any)
                    {
                        var modulesV2 = FindExistingModules(moduleKind, ModuleVersion.Version2);
                        possibleLocations.AddRange(ref modulesV2);
                        var modulesV1 = FindExistingModules(moduleKind, ModuleVersion.Version1);
                        possibleLocations.AddRange(ref modulesV1);
                        break;
                    }

                    // When no IIS Express path is available, the helper receives null and returns
                    // null, and the candidate is skipped on the next line.
                    var possibleIisExpressBinaryPath =
                      GetPossibleIisExpressModuleLocations(
                        WebServerPathFinders.IisExpressPathFinder.TryGetIisExpressPath(moduleKind).ToNativeFileSystemPath(), moduleVersion);
                    if (possibleIisExpressBinaryPath != null) possibleLocations.Add(possibleIisExpressBinaryPath);

                    // The 32-bit case uses the X86 special folders. The 64-bit case below uses the
                    // plain System and ProgramFiles folders.
                    var possibleIisModuleLocations =
                      GetPossibleIisModuleLocations(Environment.SpecialFolder.SystemX86, Environment.SpecialFolder.ProgramFilesX86, moduleVersion);
                    // Added without a null check because GetPossibleIisModuleLocations always
                    // builds a path.
                    possibleLocations.Add(possibleIisModuleLocations);
                    break;
                }

                case WebServerPathFinders.IisExpressKind.Only64Bit:
                {
                    if (moduleVersion is ModuleVersion.Any)
                    {
                        var modulesV2 = FindExistingModules(moduleKind, ModuleVersion.Version2);
                        possibleLocations.AddRange(ref modulesV2);
                        var modulesV1 = FindExistingModules(moduleKind, ModuleVersion.Version1);
                        possibleLocations.AddRange(ref modulesV1);
                        break;
                    }

                    var possibleIisExpressBinaryPath =
                      GetPossibleIisExpressModuleLocations(
                        WebServerPathFinders.IisExpressPathFinder.TryGetIisExpressPath(moduleKind).ToNativeFileSystemPath(), moduleVersion);
                    if (possibleIisExpressBinaryPath != null) possibleLocations.Add(possibleIisExpressBinaryPath);

                    var possibleIisModuleLocations = GetPossibleIisModuleLocations(
                        Environment.SpecialFolder.System, Environment.SpecialFolder.ProgramFiles, moduleVersion);
                    possibleLocations.Add(possibleIisModuleLocations);
                    break;
                }
            }

            // Candidates are only guesses, so each one is checked with ExistsFile. Results from
            // the nested calls were already checked and pass this check again.
            var existingLocations = new FrugalLocalList<FileSystemPath>();
            foreach (var location in possibleLocations)
            {
                if (location.ExistsFile) existingLocations.Add(location);
            }

            return existingLocations;
        }

        /// <summary>
        /// The module is looked up relative to the IIS Express binary's parent folder. For a binary
        /// at D\bin, V2 gives D\Asp.Net Core Module\V2\aspnetcorev2.dll and any other version gives
        /// D\aspnetcore.dll.
        /// </summary>
        [CanBeNull]
        private static FileSystemPath GetPossibleIisExpressModuleLocations([CanBeNull] FileSystemPath iisExpressBinaryPath, ModuleVersion moduleVersion)
        {
            if (iisExpressBinaryPath == null) return null;
            var parent = iisExpressBinaryPath.Parent;
            return moduleVersion is ModuleVersion.Version2
              ? parent / "Asp.Net Core Module" / "V2" / "aspnetcorev2.dll"
              : parent / "aspnetcore.dll";
        }

        /// <summary>
        /// V2 is taken from the Program Files IIS folder and V1 from the system inetsrv folder. So
        /// programFiles is ignored for V1 and system is ignored for V2.
        /// </summary>
        private static FileSystemPath GetPossibleIisModuleLocations(Environment.SpecialFolder system, Environment.SpecialFolder programFiles, ModuleVersion moduleVersion)
        {
            var iisRootFolder = programFiles.Combine("IIS");

            return moduleVersion is ModuleVersion.Version2
              ? iisRootFolder / "Asp.Net Core Module" / "V2" / "aspnetcorev2.dll"
              : system.ToFileSystemPath() / "inetsrv" / "aspnetcore.dll";
        }
    }
}

/*
 * Converts process records from the core enumerator types into the debugger model types. The
 * public ToModel dispatches on the concrete process kind to a private overload. The Windows and
 * generic overloads also map each runtime entry and the platform architecture through further
 * overloads, while the inaccessible kind carries only the id, name and parent id. Any process,
 * runtime or architecture value that is not recognised throws ArgumentOutOfRangeException rather
 * than being dropped, so a single unknown entry fails the whole conversion.
 */
using System;
using JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core;

namespace JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker
{
    using Core = JetBrains.Debugger.Tools.MsClrProcessEnumerator.Core;
    using Model = JetBrains.Platform.DebuggerAgent.Model;
    using PlatformArchitecture = JetBrains.Rider.Model.debuggerHelper.PlatformArchitecture;

    public static class Util
    {
        public static Model.RdProcessInfoBase ToModel(this IProcessInfo processInfo)
        {
            // A null processInfo matches no type pattern, falls to the default case and throws.
            switch (processInfo)
            {
                case WindowsProcessInfo windowsProcessInfo:
                    return windowsProcessInfo.ToModel();
                case InaccessibleProcessInfo inaccessibleProcessInfo:
                    return inaccessibleProcessInfo.ToModel();
                case GenericProcessInfo genericProcessInfo:
                    return genericProcessInfo.ToModel();
                default:
                    throw new ArgumentOutOfRangeException(nameof(processInfo));
            }
        }

        private static Model.GenericProcessInfo ToModel(this GenericProcessInfo genericProcessInfo)
        {
            // ConvertAll builds a new list in which each runtime is mapped, in its original order,
            // through the runtime overload below.
            return new Model.GenericProcessInfo(genericProcessInfo.CommandLine,
                genericProcessInfo.Runtimes.ConvertAll(it =>
                {
                    return it.ToModel();
                }),
                genericProcessInfo.Platform.ToModel(), genericProcessInfo.Id, genericProcessInfo.Name,
                genericProcessInfo.ParentPid);
        }

        private static Model.WindowsProcessInfo ToModel(this WindowsProcessInfo windowsProcessInfo)
        {
            // Has the same shape as the generic case, plus the main window title and the user.
            return new Model.WindowsProcessInfo(windowsProcessInfo.MainWindowTitle, windowsProcessInfo.User,
                windowsProcessInfo.CommandLine, windowsProcessInfo.Runtimes.ConvertAll(it =>
                {
                    return it.ToModel();
                }), windowsProcessInfo.Platform.ToModel(), windowsProcessInfo.Id, windowsProcessInfo.Name,
                windowsProcessInfo.ParentPid);
        }

        private static Model.InaccessibleProcessInfo ToModel(this InaccessibleProcessInfo inaccessibleProcessInfo)
        {
            // No command line, runtimes or platform are passed for a process that could not be
            // inspected.
            return new Model.InaccessibleProcessInfo(inaccessibleProcessInfo.Id, inaccessibleProcessInfo.Name,
                inaccessibleProcessInfo.ParentPid);
        }

        /// <summary>
        /// Only the desktop CLR keeps its version; the UWP and generic CoreCLR runtimes map to
        /// model objects that carry no data.
        /// </summary>
        private static Model.ProcessRuntimeInformation ToModel(this IClrRuntimeInfo clrRuntimeInfo)
        {
            switch (clrRuntimeInfo)
            {
                case DesktopClrRuntime desktopClrRuntime:
                    return new Model.DesktopClrRuntime(desktopClrRuntime.Version);
                case UwpCoreClrRuntime uwpCoreClrRuntime:
                    return new Model.UwpCoreClrRuntime();
                case GenericCoreClrRuntime genericCoreClrRuntime:
                    return new Model.GenericCoreClrRuntime();
                default:
                    throw new ArgumentOutOfRangeException(nameof(clrRuntimeInfo));
            }
        }

        /// <summary>
        /// Maps enum members by name between the core and model architecture enums; any value
        /// outside the five listed cases throws.
        /// </summary>
        private static PlatformArchitecture ToModel(this Core.PlatformArchitecture platformArchitecture)
        {
            switch (platformArchitecture)
            {
                case Core.PlatformArchitecture.ARM:
                    return PlatformArchitecture.ARM;
                case Core.PlatformArchitecture.ARM64:
                    return PlatformArchitecture.ARM64;
                case Core.PlatformArchitecture.AnyCpu:
                    return PlatformArchitecture.AnyCpu;
                case Core.PlatformArchitecture.X86:
                    return PlatformArchitecture.X86;
                case Core.PlatformArchitecture.X64:
                    return PlatformArchitecture.X64;
                default:
                    throw new ArgumentOutOfRangeException(nameof(platformArchitecture));
            }
        }
    }
}

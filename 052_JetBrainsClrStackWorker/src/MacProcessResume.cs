/*
 * On macOS, resumes a process by pid through Mach calls; on other platforms it returns false
 * without calling them. It first gets the pid's task port, then calls task_resume on it, and
 * releases the port in a finally block whether or not the resume succeeds. True means both Mach
 * calls returned KERN_SUCCESS.
 */
using System;
using System.Runtime.InteropServices;
using JetBrains.Util;

namespace JetBrains.ClrStack.Worker;

internal static class MacProcessResume
{
    private const Int32 KERN_SUCCESS = 0;

    [DllImport("/usr/lib/libSystem.B.dylib")]
    private static extern Int32 task_for_pid(IntPtr targetTask, Int32 pid, out IntPtr task);

    [DllImport("/usr/lib/libSystem.B.dylib")]
    private static extern Int32 task_resume(IntPtr task);

    [DllImport("/usr/lib/libSystem.B.dylib")]
    private static extern IntPtr mach_task_self();

    [DllImport("/usr/lib/libSystem.B.dylib")]
    private static extern Int32 mach_port_deallocate(IntPtr task, IntPtr name);

    public static bool TryForceResume(int pid)
    {
        if (PlatformUtil.RuntimePlatform != HabitatDetector.JetPlatform.MacOsX)
            return false;

        var myTask = mach_task_self();
        // On failure no port was obtained, so there is nothing to release.
        if (task_for_pid(myTask, pid, out var task) != KERN_SUCCESS)
            return false;
        try
        {
            return task_resume(task) == KERN_SUCCESS;
        }
        finally
        {
            mach_port_deallocate(myTask, task);
        }
    }
}

using System;
using System.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Serialization;
using JetBrains.UI.Interop;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.Win32.SafeHandles;
namespace JetBrains.ClrStack.Worker;

/// <remarks>
/// No API for suspending by PID, and opening the Process to get a handle can throw many exceptions (including reporting
/// that the process doesn't exist). The Kill and Suspend extensions live in JetBrains.Util.Interop.Process, which meant we
/// would need to unload the .Util assembly to delete it when the plugin is uninstalled.
/// </remarks>
public static partial class RunProcessHelper
{
  private static readonly ILogger ourLogger = Logger.GetLogger(typeof(RunProcessHelper));

  public const string SerializeToBytesToEnvVar = "CHILD_PROCESS_SERIALIZE_TO_BYTES_TO";

  public static unsafe bool ShouldRun32BitProcess(int pid)
  {
    if (PlatformUtil.IsRunningUnderWindows && Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
    {
      // The current process in this case is 64 bit Windows on either an AMD64 or Arm64 CPU, running a 64 bit process, and
      // the target process is a 32 bit process
      var process = Process.GetProcessById(pid);
      // This is true only for a 32-bit target. A 64-bit target, or any target when this process is
      // 32-bit, returns false.
      if (Interop.WinApi.Kernel32Dll.Helpers.IsWow64Process_CompatibleUsageWithArm64(process.Handle.ToPointer()))
      {
        return true;
      }
    }

    return false;
  }

  public static T ExecuteIn32BitProcessAndGetResult<T>(Lifetime outerLifetime, ExecuteOptions options,
    Func<UnsafeReader, T> deserialize)
  {
    var process = Process.GetProcessById(options.Pid);
    var safeHandle = process.SafeHandle;
    var addedRef = false;
    // The extra reference keeps the handle from being released while the target is suspended and
    // resumed. If no reference is added, suspending is skipped.
    safeHandle.DangerousAddRef(ref addedRef);
    if (!addedRef)
    {
      // Unable to ref count the handle for some reason. But if the process is still alive then just ignore and
      // continue without suspending
      if (process.HasExited)
        throw new ProcessHasExitedException(options.Pid);
      ourLogger.Error("Failed to add ref even though the process is still alive. Proceed without suspend");
    }

    try
    {
      return Run32BitProcessInternalSuspendedIfNeeded(outerLifetime, addedRef, options, deserialize, safeHandle);
    }
    finally
    {
      // The reference is released only when it was added, which keeps the AddRef and Release calls
      // paired.
      if (addedRef)
        safeHandle.DangerousRelease();
    }
  }

  private static unsafe T Run32BitProcessInternalSuspendedIfNeeded<T>(Lifetime outerLifetime,
    bool suspendIsAllowed, ExecuteOptions options,
    Func<UnsafeReader, T> deserialize, SafeProcessHandle safeHandle)
  {
    // The target is paused only when the handle was ref counted and the caller asked for it.
    var doSuspend = suspendIsAllowed && options.Suspend;
    try
    {
      if (doSuspend)
      {
        // The API is referenced by ntifs but actually lives in ntdll
        var suspendResult = Interop.WinApi.NtDllDll.NtSuspendProcess(safeHandle.DangerousGetHandle().ToPointer());
        HResultsEx.AssertSucceeded(suspendResult, "NtSuspendProcess failed:");
      }

      // Suspend is cleared here because this method already paused the target, so the helper it
      // starts sees false and won't suspend the process again.
      return Run32BitProcessInternal(outerLifetime, options with { Suspend = false }, deserialize);
    }
    finally
    {
      // This uses the same condition as the suspend, so the target is resumed even when the helper
      // throws. If NtSuspendProcess failed, NtResumeProcess is still called here.
      if (doSuspend)
      {
        var resumeResult = Interop.WinApi.NtDllDll.NtResumeProcess(safeHandle.DangerousGetHandle().ToPointer());
        HResultsEx.AssertSucceeded(resumeResult, "NtResumeProcess failed:");
      }
    }
  }
}

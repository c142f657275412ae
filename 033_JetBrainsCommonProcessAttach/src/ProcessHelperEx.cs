/*
 * Gives a process's runtime type by id: the type of its first listed runtime, or the default value
 * when the process is missing or lists none.
 */
using JetBrains.Profiler.Host;

namespace JetBrains.Common.ProcessAttach
{
    public static class ProcessHelperEx
    {
        public static RuntimeType GetProcessRuntime(this ProcessHelperComponent processHelper, int pid)
        {
            var process = processHelper.GetProcess(pid);
            return process == null || process.Runtimes.Length == 0 ? default(RuntimeType) : process.Runtimes[0].Type;
        }
    }
}

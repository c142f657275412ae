/*
 * Holds the options for one stack-trace collection, filled either from command-line options or
 * from a protocol request through FromArgs. FromArgs copies the pid, suspend flag, timeout and
 * snapshot flag, and leaves SaveTo null. ToString turns the record back into command-line form,
 * emitting only the options that are set. For example, Pid 42 with Suspend true and TimeoutMs 5000
 * gives "--pid=42 --suspend --timeout=5000". The worker logs this form for each request.
 */
using JetBrains.Util;
using JetBrains.Util.CommandLineMapper.Attributes;
using JetBrains.Rider.Model.ClrStackWorker;
using System.Text;

namespace JetBrains.ClrStack.Worker;

[AppName("JetBrains.ClrStack.Worker")]
public record ExecuteOptions
{
    [IntOption("pid", IsRequired = true, HelpText = "Process ID")]
    public int Pid { get; init; }

    [BoolOption("suspend", IsRequired = false, HelpText = "Suspend the process before collecting the stack trace")]
    public bool Suspend { get; init; }

    /// <summary>
    /// Null when the option is omitted; FromArgs passes through whatever TimeoutMS the request
    /// holds.
    /// </summary>
    [IntOption("timeout", IsRequired = false, HelpText = "Timeout in milliseconds", DefaultValue = null)]
    public int? TimeoutMs { get; init; }

    [BoolOption("createSnapshotAndAttach", IsRequired = false, HelpText = "Use CreateSnapshotAndAttach api (windows only)")]
    public bool CreateSnapshotAndAttach { get; init; }

    [PathOption("save-to", IsRequired = false, HelpText = "Save the stack traces to the file")]
    public FileSystemPath? SaveTo { get; init; }

    public static ExecuteOptions FromArgs(CollectStackTracesArgs args) => new()
    {
        Pid = args.Pid,
        Suspend = args.Suspend,
        TimeoutMs = args.TimeoutMS,
        CreateSnapshotAndAttach = args.CreateSnapshotAndAttach
    };

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append($"--pid={Pid}");
        if (Suspend)
            sb.Append($" --suspend");
        if (TimeoutMs is { } timeout)
            sb.Append($" --timeout={timeout}");
        if (CreateSnapshotAndAttach)
            sb.Append($" --createSnapshotAndAttach");
        if (SaveTo != null)
            sb.Append($" --save-to=" + SaveTo.FileAccessPath);
        return sb.ToString();
    }
}

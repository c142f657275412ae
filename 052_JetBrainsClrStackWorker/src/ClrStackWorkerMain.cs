/*
 * Entry point that picks a mode from the one command line. If the arguments map to WorkerOptions,
 * it logs to a file under CLR_STACK_WORKER_LOG_DIR and runs the protocol worker over a loopback
 * socket on the calling thread. If they instead map to ExecuteOptions, it collects stack traces
 * once and writes them out. The output goes as serialized bytes to the file named by
 * CHILD_PROCESS_SERIALIZE_TO_BYTES_TO when that file exists, else as text to an absolute save-to
 * path, else to the console. If neither mapping works, help for both is written to stderr and 1 is
 * returned.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Serialization;
using JetBrains.Util;
using JetBrains.Util.CommandLineMapper;
using JetBrains.Util.CommandLineMapper.CLI;
using JetBrains.Util.Logging;

namespace JetBrains.ClrStack.Worker;


public static class ClrStackWorkerMain
{
    public static int Main()
    {
        ModeInitializer.Init();
        Thread.CurrentThread.Priority = ThreadPriority.Highest;

        ICommandLineParser parser = Parser.Universal(Environment.CommandLine, settings => { settings.TreatUndefinedKeyAsIs(); });
        ICommandLineMapper<WorkerOptions> mapper = Mapper.Default<WorkerOptions>(parser);
        // WorkerOptions is tried first, so arguments that satisfy both option sets start the
        // worker.
        var workerOptions = TryGetOptions(parser, mapper);

        if (workerOptions != null)
            return StartWorker(workerOptions);

        ICommandLineMapper<ExecuteOptions> eMapper = Mapper.Default<ExecuteOptions>(parser);
        var executeOptions = TryGetOptions(parser, eMapper);

        if (executeOptions != null)
            return DumpStackTraces(executeOptions);

        Console.Error.WriteLine(mapper.HelpGenerator.GenerateHelp());
        Console.Error.WriteLine(eMapper.HelpGenerator.GenerateHelp());
        return 1;
    }

    /// <summary>
    /// Any mapping exception, such as a missing required option, becomes null so Main falls through
    /// to the next mode.
    /// </summary>
    private static T? TryGetOptions<T>(ICommandLineParser parser, ICommandLineMapper<T> mapper) where T : class
    {
        try
        {
            return mapper.Map(parser);
        }
        catch
        {
            return null;
        }
    }

    private static int DumpStackTraces(ExecuteOptions executionOptions)
    {
        // Runs under the eternal lifetime, so nothing outside the collector cancels this one-shot
        // collection.
        var result = StackTracesCollector.CollectStackTracesSync(Lifetime.Eternal, executionOptions, false);
        var serializeTo = FileSystemPath.TryParse(Environment.GetEnvironmentVariable("CHILD_PROCESS_SERIALIZE_TO_BYTES_TO"));
        // The target file must already exist; an unset variable or a missing file falls through to
        // the save-to path.
        if (serializeTo.IsValidAndExistFile())
            return SerializeStackTracesTo(serializeTo, result);

        serializeTo = executionOptions.SaveTo;
        // Relative, empty or invalid paths fall through to console output.
        if (!serializeTo.IsNullOrEmpty() && serializeTo.IsValidOnCurrentOS && serializeTo.IsAbsolute)
        {
            serializeTo.Delete();
            return WriteStackTracesToFile(serializeTo, result);
        }

        return PrintStackTraces(result);
    }

    private static int SerializeStackTracesTo(FileSystemPath serializeTo, Rider.Model.ClrStackWorker.CollectStackTracesResult result)
    {
        using (var cookie = UnsafeWriter.NewThreadLocalWriter())
        {
            // A fresh serialization context is used, and 0 is returned even when the result holds
            // an error, since the error travels inside the bytes.
            Rider.Model.ClrStackWorker.CollectStackTracesResult.Write(new SerializationCtx(new Serializers(), new SequentialIdentities(IdKind.Client), null), cookie.Writer, result);
            // Copies exactly cookie.Count bytes, the amount written for this result.
            var bytes = new byte[cookie.Count];
            cookie.CopyTo(bytes);
            serializeTo.WriteAllBytes(bytes);
            return 0;
        }
    }

    private static int WriteStackTracesToFile(FileSystemPath serializeTo, Rider.Model.ClrStackWorker.CollectStackTracesResult result)
    {
        var isSuccess = BuildString(result, out string text);
        serializeTo.WriteAllText(text);

        // Returns 3 when the result carried an error; the file then holds only that message.
        return isSuccess ? 0 : 3;
    }

    private static int PrintStackTraces(Rider.Model.ClrStackWorker.CollectStackTracesResult result)
    {
        var isSuccess = BuildString(result, out string text);

        if (isSuccess)
            Console.WriteLine(text);
        else
            Console.Error.WriteLine(text);

        return isSuccess ? 0 : 3;
    }

    /// <summary>
    /// An error message replaces the whole report and yields false. Otherwise a counter header
    /// comes first, then each thread's frames. For example, thread 7 with two frames gives "Thread
    /// #7:" followed by two lines that start with a tab and "at ".
    /// </summary>
    private static bool BuildString(Rider.Model.ClrStackWorker.CollectStackTracesResult model, out string result)
    {
        if (model.ErrorMessage != null)
        {
            result = model.ErrorMessage;
            return false;
        }

        var sb = new StringBuilder();
        sb.AppendLine($"Number of threads without frames: {model.NumberOfThreadsWithoutFrames}, Number of well known threads: {model.NumberOrWellKnownThreads}, Number of threads with damaged frame pointer: {model.NumberOfThreadsWithDamagedFramePointers}");
        foreach (var thread in model.Threads)
        {
            sb.AppendLine($"Thread #{thread.Id}:");
            foreach (var frame in thread.Frames)
                sb.AppendLine("\tat " + frame);
        }
        result = sb.ToString();
        return true;
    }

    private static int StartWorker(WorkerOptions options)
    {
        var logDir = Environment.GetEnvironmentVariable("CLR_STACK_WORKER_LOG_DIR");
        // Only a missing variable is rejected here.
        if (logDir == null)
        {
            Console.Error.WriteLine("Environment variable CLR_STACK_WORKER_LOG_DIR is not set");
            return 1;
        }

        // The name combines a local timestamp with the process id, so concurrent workers write
        // separate files.
        var logFile = (FileSystemPath.TryParse(logDir) / $"{DateTime.Now:yyyy-MM-dd_HH-mm-ss.fff}_{Process.GetCurrentProcess().Id}.log");
        // Attaches a root listener at INFO level with a rolling limit of 10*1024*1024 =
        // 10,485,760.
        Logger.AttachRootListener(Lifetime.Eternal, new FileLogEventListener(logFile, true, new FileLogEventListener.Rolling(10*1024*1024)), LoggingLevel.INFO);
        LogManager.Instance.Initialize(logFile);

        RunProtocol(options, Logger.GetLogger<ClrStackWorker>());
        return 0;
    }

    private static void RunProtocol(WorkerOptions options, ILogger logger)
    {
        var globalLifetime = Lifetime.Eternal;
        // The dispatcher runs on the calling thread under the eternal lifetime; the worker ends
        // the process through its own shutdown path.
        SingleThreadScheduler.RunInCurrentStackframe(globalLifetime, "Worker Dispatcher Thread", dispatcher =>
        {
            // Connects as a client to the given port on loopback, so the peer must already be
            // listening there.
            var wire = new Rd.Impl.SocketWire.Client(globalLifetime, dispatcher, new IPEndPoint(IPAddress.Loopback, options.Port));
            var protocol = new Rd.Impl.Protocol("Protocol", new Rd.Impl.Serializers(), new Rd.Impl.Identities(IdKind.Client), dispatcher, wire, globalLifetime);

            logger.Verbose("Protocol is created. Run worker");
            ClrStackWorker.Run(protocol, options, logger);
        });
    }
}

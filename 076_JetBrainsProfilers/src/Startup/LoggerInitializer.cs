/*
 * Turns on file logging at environment startup when the PROFILERS_LOG_PATH variable is set: the
 * constructor reads it and, if it is not blank, installs a new XML log config and adds an
 * INFO-level file listener.
 */
using JetBrains.Application.Environment;
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;

namespace JetBrains.Profilers.Startup;

[EnvironmentComponent]
public class LoggerInitializer : IEnvLifecycleRequiredForStartingShell
{
    private const string PROFILERS_LOG_PATH_ENV_VAR = "PROFILERS_LOG_PATH";

    private static void InitLogger(string path)
    {
        LogManager.Instance.SetConfig(new XmlLogConfigModel());

        var parsedPath = JetBrains.Util.FileSystemPath.TryParse(path);
        // A path that fails to parse leaves the new config in place but adds no file listener.
        if (parsedPath.IsEmpty)
            return;
        
        var fileEventListener = new FileLogEventListener(parsedPath);
        // Lifetime.Eternal keeps this listener attached for the rest of the process.
        LogManager.Instance.AddOmnipresentLogger(Lifetime.Eternal, fileEventListener,
            JetBrains.Diagnostics.LoggingLevel.INFO);
    }

    public LoggerInitializer()
    {
        var path = System.Environment.GetEnvironmentVariable(PROFILERS_LOG_PATH_ENV_VAR);
        if (!string.IsNullOrWhiteSpace(path))
            InitLogger(path!);
    }
}

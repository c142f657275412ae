/*
 * Template engine host that reports itself as "Rider" with version "latest" and the current
 * culture's name. It sends every engine log message, diagnostic message and error report to this
 * class's logger at verbose level.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.TemplateEngine.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
    public class DotNetTemplateEngineHost : DefaultTemplateEngineHost
    {
        private readonly ILogger myLogger = Logger.GetLogger<DotNetTemplateEngineHost>();

        public DotNetTemplateEngineHost(Dictionary<string, string> defaults, IReadOnlyList<KeyValuePair<Guid, Func<Type>>> builtIns)
            : base("Rider", "latest", CultureInfo.CurrentCulture.Name, defaults, builtIns)
        {
            // Messages on the "Authoring" diagnostic channel are logged with their parameters
            // joined by ';', or with an empty string when parameters is null.
            RegisterDiagnosticLogger("Authoring", (message, parameters) => myLogger.Verbose("{0} {1}", message, parameters != null ? parameters.AggregateString(";") : ""));
        }

        public override void LogMessage(string message) => myLogger.Verbose(message);

        /// <summary>
        /// Critical errors are only logged at verbose level and are not rethrown here.
        /// </summary>
        public override void OnCriticalError(string code, string message, string currentFile, long currentPosition) => myLogger.Verbose("Critical error {0}: {1} in {2}:{3}", code, message, currentFile, currentPosition);

        public override bool OnNonCriticalError(string code, string message, string currentFile, long currentPosition)
        {
            myLogger.Verbose("Error {0}: {1} in {2}:{3}", code, message, currentFile, currentPosition);
            // The result is always false; apart from that, the error is only logged.
            return false;
        }
    }
}

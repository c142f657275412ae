/*
 * Submits error reports arriving from the Unity frontend to the issue tracker anonymously. While
 * the connection is alive, each SubmitError signal widens the allowed TLS protocols, optionally
 * uploads the backend and frontend logs, and submits the exception with the returned attachment
 * ids. It then sends a response with the status, message, issue link and request id back over the
 * same model. Log paths and the anonymous login are computed once, statically, and shared by all
 * instances.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Communication;
using JetBrains.Application.ExceptionReport;
using JetBrains.Application.License2.LicenseServerSupport;
using JetBrains.Application.Progress;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityErrorSubmitter
    {
        private static readonly LoginInformation ourAnonymousLogin;

        static UnityErrorSubmitter()
        {
            ourAnonymousLogin = new LoginInformation {SubmitAnonymously = true};
            // The backend log is named after the current process id, so process 4120 gives
            // LogFolder/4120.backend.log. The frontend log path is read from the FRONTEND_LOG_FILE
            // environment variable.
            ourBackendLog = Logger.LogFolderPath + FileSystemDefinition.GetPathSeparator(InteractionContext.Local) + Process.GetCurrentProcess().Id + ".backend.log";
            ourFrontendLog = Environment.GetEnvironmentVariable("FRONTEND_LOG_FILE");

            ourBackendLogPath = FileSystemPath.Parse(ourBackendLog);
            ourFrontendLogPath = FileSystemPath.Parse(ourFrontendLog);
        }
        
        public UnityErrorSubmitter(IIssueTracker issueTracker,
            WebProxySettingsReader webProxySettingsReader,
            Lifetime lifetime,
            UnityProtocolController protocolController,
            BackgroundProgressManager backgroundProgressManager)
        {
            // The proxy is read once at construction and reused for every upload and submission.
            var proxy = webProxySettingsReader.GetWebProxy();

            protocolController.UnityConnectionAlive.WhenTrue(lifetime, _ =>
            {
                var submitLogsModel =
                    protocolController.GetModel<UnitySolutionModel>().RiderFlowModel.Value.SubmitLogsModel;

                submitLogsModel.SubmitError.Advise(lifetime, entry =>
                {
                    EnsureSecurityProtocolSettings(lifetime);

                    // Uploading comes first because the ids it returns are attached to the
                    // submitted report.
                    var attachments = UploadAttachments(issueTracker, lifetime, backgroundProgressManager, proxy, entry);

                    SubmitError(issueTracker, lifetime, backgroundProgressManager, entry, attachments, proxy, submitLogsModel);
                });
            });
        }

        private static void SubmitError(IIssueTracker issueTracker, Lifetime lifetime,
            BackgroundProgressManager backgroundProgressManager, SubmitErrorEntry entry, string[] attachments, IWebProxy proxy,
            SubmitErrorModel submitErrorModel)
        {
            // The last two deconstructed values are discarded here.
            var (text, description, errorType, requestId, _, _) = entry;
            
            var progressIndicator = new ProgressIndicator(lifetime);

            var progress = BackgroundProgressBuilder.Create().WithTitle("Submit exception report")
                .WithDescription("Submitting exception to JetBrains")
                .WithProgress(progressIndicator.Fraction).AsNonCancelable().Build();

            // The frontend's error text becomes the message of an Exception that is never thrown,
            // so the report carries no stack trace.
            var exceptionData = new UnityExceptionData(lifetime, new Exception(text));

            // Every report is tagged RiderFlow, plus the backend connector for ErrorType.Backend;
            // any other error type is tagged as frontend.
            var connectors = new[] {"RiderFlow", errorType == ErrorType.Backend ? "RiderFlow Backend" : "RiderFlow Frontend"};

            // Disposing the definition when the method exits terminates the lifetime, so the
            // progress task is removed once submission returns or throws.
            using var lifetimeDefinition = Lifetime.Define();
            backgroundProgressManager.AddNewTask(lifetimeDefinition.Lifetime, progress);
            
            issueTracker.SubmitException(exceptionData, ourAnonymousLogin, description, true, true, attachments,
                proxy, progressIndicator, connectors);

            var result = exceptionData.ServerActionProperty.Value;

            // Successful and Aborted both map to Success, NotReportable maps to Fail, and
            // BugReportError maps to BugReportError. Any other status throws before a response is
            // sent.
            var resultStatus = result.Status switch
            {
                ExceptionSubmissionStatus.Successful => Result.Success,
                ExceptionSubmissionStatus.NotReportable => Result.Fail,
                ExceptionSubmissionStatus.Aborted => Result.Success,
                ExceptionSubmissionStatus.BugReportError => Result.BugReportError,
                _ => throw new ArgumentOutOfRangeException()
            };

            submitErrorModel.SubmitErrorResponse(new SubmitErrorResponseEntry(resultStatus, result.Message, result.IssueUri.ToString(), requestId));
        }

        /// <summary>
        /// Replaces EditedText with one built from the base summary, the wrapped exception's
        /// message and the base's sensitive data.
        /// </summary>
        private class UnityExceptionData : ExceptionData
        {
            public UnityExceptionData(Lifetime lifetime, [NotNull] Exception exception, JetSemanticVersion productVersion = null, DateTime? whenHappened = null) : base(lifetime, exception, productVersion, whenHappened)
            {
                EditedText = new EditedExceptionText(base.Summary, exception.Message, base.SensitiveData);
            }
        }

        /// <summary>
        /// Collects the requested log paths, backend first. With neither flag set it returns an
        /// empty array without showing progress or calling the tracker. Otherwise the upload is
        /// grouped under a fresh GUID.
        /// </summary>
        private static string[] UploadAttachments(IIssueTracker issueTracker, Lifetime lifetime, 
            BackgroundProgressManager backgroundProgressManager, IWebProxy proxy, SubmitErrorEntry entry)
        {
            var paths = new List<FileSystemPath>();
            
            if (entry.ShouldSubmitBackendLog)
            {
                paths.Add(ourBackendLogPath);
            }

            if (entry.ShouldSubmitFrontendLog)
            {
                paths.Add(ourFrontendLogPath);
            }

            if (paths.Count == 0)
            {
                return new string[] { };
            }
            
            var progressIndicator = new ProgressIndicator(lifetime);

            var progress = BackgroundProgressBuilder.Create().WithTitle("Upload logs")
                .WithDescription("Uploading logs to Jetbrains")
                .WithProgress(progressIndicator.Fraction).AsNonCancelable().Build();

            using var lifetimeDefinition = Lifetime.Define();
            backgroundProgressManager.AddNewTask(lifetimeDefinition.Lifetime, progress);

            return issueTracker.UploadAttachments(Guid.NewGuid().ToString(), paths, proxy, progressIndicator);
        }

        /// <summary>
        /// Adds TLS 1.1 and 1.2 to the protocols already enabled and keeps the current
        /// Expect100Continue and certificate validation callback. It passes the given lifetime and
        /// the class name along with these values.
        /// </summary>
        private static void EnsureSecurityProtocolSettings(Lifetime lifetime)
        {
            ServicePointManagerEx.EnsureParameters(lifetime, nameof(UnityErrorSubmitter),
                expect100Continue: ServicePointManager.Expect100Continue,
                securityProtocol: ServicePointManager.SecurityProtocol | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12,
                serverCertificateValidationCallback: ServicePointManager.ServerCertificateValidationCallback);
        }

        private static readonly string ourBackendLog;
        private static readonly string ourFrontendLog;
        private static readonly FileSystemPath ourBackendLogPath;
        private static readonly FileSystemPath ourFrontendLogPath;
    }
}

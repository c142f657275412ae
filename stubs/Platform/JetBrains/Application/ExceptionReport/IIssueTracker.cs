// Stand-in for the vendor platform's IIssueTracker: files exception reports with the vendor's
// report server, and uploads files to attach to them.
using System.Collections.Generic;
using System.Net;
using JetBrains.Application.License2.LicenseServerSupport;
using JetBrains.Application.Progress;
using JetBrains.Util;

namespace JetBrains.Application.ExceptionReport
{
  public interface IIssueTracker
  {
    /// <summary>Submits the report; its result is set on the exception data's server action.</summary>
    void SubmitException(ExceptionData exceptionData, LoginInformation login, string description, bool includeSystemInformation, bool includeLogs,
      string[] attachments, IWebProxy proxy, IProgressIndicator progress, string[] connectors);

    /// <summary>Uploads the files; the keys the server gives them, for a report to name.</summary>
    string[] UploadAttachments(string key, List<FileSystemPath> paths, IWebProxy proxy, IProgressIndicator progress);
  }
}

// Stand-in for the vendor platform's issue tracker: the vendor's report server is not here (a
// service that is not rebuilt), so no report is filed: each is answered as not reportable, and no
// file is uploaded.
using System;
using System.Collections.Generic;
using System.Net;
using JetBrains.Application.License2.LicenseServerSupport;
using JetBrains.Application.Progress;
using JetBrains.Util;

namespace JetBrains.Application.ExceptionReport
{
  [ShellComponent]
  public class IssueTracker : IIssueTracker
  {
    public void SubmitException(ExceptionData exceptionData, LoginInformation login, string description, bool includeSystemInformation, bool includeLogs,
      string[] attachments, IWebProxy proxy, IProgressIndicator progress, string[] connectors) =>
      exceptionData.ServerActionProperty.Value = new ExceptionSubmissionResult(ExceptionSubmissionStatus.NotReportable,
        "There is no exception report server to submit to", new Uri("about:blank"));

    public string[] UploadAttachments(string key, List<FileSystemPath> paths, IWebProxy proxy, IProgressIndicator progress) => new string[0];
  }
}

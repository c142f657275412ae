// Stand-in for the vendor platform's result of submitting an exception report: how it ended, the
// report server's message and the issue it filed the exception under.
using System;

namespace JetBrains.Application.ExceptionReport
{
  public sealed class ExceptionSubmissionResult
  {
    public ExceptionSubmissionResult(ExceptionSubmissionStatus status, string message, Uri issueUri)
    {
      Status = status;
      Message = message;
      IssueUri = issueUri;
    }

    public ExceptionSubmissionStatus Status { get; }
    public string Message { get; }
    public Uri IssueUri { get; }
  }
}

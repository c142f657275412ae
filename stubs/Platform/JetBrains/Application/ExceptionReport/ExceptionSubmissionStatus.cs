// Stand-in for the vendor platform's ExceptionSubmissionStatus: how the submission of an exception
// report ended.
namespace JetBrains.Application.ExceptionReport
{
  public enum ExceptionSubmissionStatus
  {
    Successful,
    NotReportable,
    Aborted,
    BugReportError
  }
}

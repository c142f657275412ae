// Stand-in for the vendor platform's ExceptionData: an exception to report, with its summary, its
// text as it is sent, and the result of the report server's action on it once submitted.
using System;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.ExceptionReport
{
  public class ExceptionData
  {
    public ExceptionData(Lifetime lifetime, Exception exception, JetSemanticVersion productVersion = null, DateTime? whenHappened = null)
    {
      Exception = exception;
      ProductVersion = productVersion;
      WhenHappened = whenHappened ?? DateTime.Now;
      EditedText = new EditedExceptionText(Summary, exception.ToString(), SensitiveData);
    }

    public Exception Exception { get; }
    public JetSemanticVersion ProductVersion { get; }
    public DateTime WhenHappened { get; }
    public string Summary => Exception.GetType().Name + ": " + Exception.Message;
    public string SensitiveData => Exception.StackTrace ?? "";
    public EditedExceptionText EditedText { get; protected set; }

    /// <summary>What the report server did with the report, once submitted.</summary>
    public IProperty<ExceptionSubmissionResult> ServerActionProperty { get; } = new Property<ExceptionSubmissionResult>("ExceptionData.ServerAction");
  }
}

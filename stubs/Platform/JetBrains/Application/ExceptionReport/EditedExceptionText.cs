// Stand-in for the vendor platform's EditedExceptionText: the text of an exception report as it is
// sent: its summary, its text and the sensitive data it carries.
namespace JetBrains.Application.ExceptionReport
{
  public sealed class EditedExceptionText
  {
    public EditedExceptionText(string summary, string text, string sensitiveData)
    {
      Summary = summary;
      Text = text;
      SensitiveData = sensitiveData;
    }

    public string Summary { get; }
    public string Text { get; }
    public string SensitiveData { get; }
  }
}

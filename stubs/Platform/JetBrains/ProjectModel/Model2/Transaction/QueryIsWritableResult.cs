// Stand-in for the vendor platform's QueryIsWritableResult: whether a file is writable.
namespace JetBrains.ProjectModel.Model2.Transaction
{
  public enum QueryIsWritableResult
  {
    WRITABLE,
    NON_WRITABLE
  }
}

// Stand-in for the vendor platform's EnsureWritableResult: whether files were made writable.
namespace JetBrains.ProjectModel.Model2.Transaction
{
  public enum EnsureWritableResult
  {
    SUCCESS,
    FAILURE,
    OK = SUCCESS
  }
}

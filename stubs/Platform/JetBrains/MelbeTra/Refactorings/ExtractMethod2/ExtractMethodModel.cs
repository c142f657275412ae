// Stand-in for the vendor platform's model of an extracted method: what the new method is named.
namespace JetBrains.MelbeTra.Refactorings.ExtractMethod2
{
  public class ExtractMethodModel
  {
    public string MethodName { get; set; }
  }
}

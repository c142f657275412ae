// Stand-in for the vendor platform's LookupItemPlacement: where a completion item sorts in the list.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public class LookupItemPlacement
  {
    public string OrderString { get; set; }
  }
}

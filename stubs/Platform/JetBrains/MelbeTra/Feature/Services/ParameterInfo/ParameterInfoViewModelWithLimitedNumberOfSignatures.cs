// Stand-in for the vendor platform's view model of the parameter information popup that shows a
// limited number of signatures.
namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class ParameterInfoViewModelWithLimitedNumberOfSignatures
  {
  }
}

// Stand-in for the vendor platform's IParameterInfoProvider: what answers a parameter information
// request in an editor (the code model's own handler).
namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public interface IParameterInfoProvider
  {
  }
}

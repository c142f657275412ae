// Stand-in for the vendor platform's ParameterInfoSettings: how the parameter information presents
// signatures (the platform's defaults here).
namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class ParameterInfoSettings
  {
  }
}

// Stand-in for the vendor platform's IScalarSetting: a setting of one value.
namespace JetBrains.Application.Settings.Calculated.Interface
{
  public interface IScalarSetting
  {
  }
}

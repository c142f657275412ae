// Stand-in for the vendor platform's ICalculatedSettingsSchema: the schema of settings whose values
// may be calculated from others. The stand-in calculates none: an entry reads as stored.
namespace JetBrains.Application.Settings.Calculated.Interface
{
  public interface ICalculatedSettingsSchema
  {
  }
}

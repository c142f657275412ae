// Stand-in for the vendor platform's IIsAvailable: when a settings layer takes part in reading the
// settings.
namespace JetBrains.Application.Settings.Implementation
{
  public interface IIsAvailable
  {
  }
}

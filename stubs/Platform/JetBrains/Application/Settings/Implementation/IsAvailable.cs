// Stand-in for the vendor platform's IsAvailable: a settings layer that always, or never, takes
// part in reading the settings.
namespace JetBrains.Application.Settings.Implementation
{
  public sealed class IsAvailable : IIsAvailable
  {
    private IsAvailable(bool value) { Value = value; }

    public bool Value { get; }

    public static readonly IsAvailable Always = new IsAvailable(true);
    public static readonly IsAvailable Never = new IsAvailable(false);
  }
}

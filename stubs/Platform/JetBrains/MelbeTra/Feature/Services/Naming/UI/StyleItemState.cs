// Stand-in for the vendor platform's StyleItemState: whether a naming rule of a naming page applies.
namespace JetBrains.MelbeTra.Feature.Services.Naming.UI
{
  public enum StyleItemState
  {
    None,
    WillBeApplied,
    Suppressed,
    IncorrectRule
  }
}

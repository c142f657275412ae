// Stand-in for the vendor platform's UpdateSourceTrigger: when a control's edit reaches the value it
// shows (the stand-in's text boxes pass each change on as it comes).
namespace JetBrains.IDE.UI
{
  public enum UpdateSourceTrigger
  {
    PropertyChanged,
    LostFocus
  }
}

// Stand-in for the vendor platform's HelpId: the help topics the IDE's help system opens.
namespace JetBrains.Application.Help
{
  public enum HelpId
  {
    None,
    IDEA_DPA_SqlCommandCount,
    IDEA_DPA_SqlRecordCount,
    IDEA_DPA_SqlConnectionCount,
    IDEA_DPA_SqlCommandDuration,
    IDEA_DPA_AspControllerActionDuration,
    IDEA_DPA_AspHandlerDuration,
    IDEA_DPA_AspViewComponentDuration,
    IDEA_DPA_GcPressure,
    IDEA_DPA_UiFreeze,
    IDEA_DPA_Hotspot
  }
}

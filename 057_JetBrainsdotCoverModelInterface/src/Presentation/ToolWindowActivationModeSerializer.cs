/*
 * Converts the activation mode to and from its member name; text that fails Enum.TryParse yields
 * AfterFirstRun rather than the first member, Never.
 */
namespace JetBrains.dotCover.Model.Interface.Presentation;

public static class ToolWindowActivationModeSerializer
{
    public static string Serialize(ToolWindowActivationMode source) => source.ToString();

    public static ToolWindowActivationMode ParseOrGetDefault(string source)
    {
        if (!Enum.TryParse(source, out ToolWindowActivationMode sliceType))
            return ToolWindowActivationMode.AfterFirstRun;

        return sliceType;
    }
}

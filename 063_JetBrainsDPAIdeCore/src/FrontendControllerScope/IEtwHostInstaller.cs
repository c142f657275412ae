/*
 * Contract with a single parameterless, void Install operation for an ETW host.
 */
namespace JetBrains.DPA.Ide.Core.FrontendControllerScope
{
    public interface IEtwHostInstaller
    {
        void Install();
    }
}

/*
 * Contract for code that configures a FrontendControllerScope it is handed.
 */
namespace JetBrains.DPA.Ide.Core.Assembler
{
    public interface IFrontendControllerScopeConfigurator
    {
        void SetupControllerScope(FrontendControllerScope scope);
    }
}

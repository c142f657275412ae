/*
 * Registers four named command-line parameters with the base inheritor when the shell creates this
 * component.
 */
using DotMemory.Ide.Core;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Hosting;

namespace JetBrains.DotMemory.Ide.Rider
{
    [ShellComponent]
    public class CommandLineParametersInheritor : CommandLineParametersInheritorBase
    {
        public CommandLineParametersInheritor([NotNull] IProductCommandLine commandLine) : base(commandLine)
        {
            // The flag passed is true only for LogFile and LogLevel; Inherit in the base class
            // decides its effect.
            Inherit("Internal", false);
            Inherit("LogFile", true);
            Inherit("LogLevel", true);
            Inherit("IntegrationTestsServerMode", false);
        }
    }
}

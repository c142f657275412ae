using JetBrains.ProjectModel.NuGet.Configs;
using NuGet.ProjectManagement;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession
{
    /// <summary>
    /// A common powershell session context containing the data required for NuGet commands.
    /// </summary>
    public class NuGetCmdletProcessingContext<TInput> : CmdletProcessingContext where TInput : PowerShellInputData
    {
        /// <summary>
        /// Casts the base input to TInput, so setting input of another type makes this getter throw
        /// InvalidCastException.
        /// </summary>
        public override   TInput         InputData { get => (TInput)base.InputData;  }
        
        public            NuGetFeed[]    Feeds     { get; set; }
        public            NuGetProject   Project   { get; set; }
    }
}

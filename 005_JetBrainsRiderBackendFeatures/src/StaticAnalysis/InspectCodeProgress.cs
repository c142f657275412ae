using JetBrains.Application.changes;
using JetBrains.Application.Progress;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Application.Settings.Storage;
using JetBrains.Application.Settings.Storage.DefaultBody;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.Threading;
using JetBrains.Build;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Build;
using JetBrains.ProjectModel.Update;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.QuickFixes;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.impl.EditorConfig;
using JetBrains.RdBackend.Common.Env;
using JetBrains.RdBackend.Common.Features.BackendConsole.Build;
using JetBrains.RdBackend.Common.Features.DotnetToolsInstall;
using JetBrains.RdBackend.Common.Features.Implementation;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.Qodana;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.Daemon.SettingsSchema;
using JetBrains.MelbeTra.Feature.Services.Daemon.TailoredEnablement;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.Util;
using JetBrains.Application;
using JetBrains.RdBackend.Common.Features.Util;

#nullable disable
namespace JetBrains.Rider.Backend.Features.StaticAnalysis
{
  // record because synthetic ToString
  public record InspectCodeProgress(int Current, int Total, string FileName);
}

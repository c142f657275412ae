/*
 * Immutable bundle of the five values that a package init script runs with; ToString gives a
 * one-line log form and prints "null" when no project is set.
 */
using EnvDTE;
using NuGet.PackageManagement.VisualStudio;

namespace JetBrains.Rider.PMC.PowerShell.Execution;

public class InitScriptExecutionRequest(
  string scriptPath,
  string installPath,
  string toolsPath,
  IScriptPackage scriptPackage,
  Project project)
{
  public string ScriptPath { get; } = scriptPath;
  
  public string InstallPath { get; } = installPath;
  
  public string ToolsPath { get; } = toolsPath;
  
  public IScriptPackage ScriptPackage { get; } = scriptPackage;

  public Project? Project { get; } = project;
  
  public override string ToString() => $"ScriptPath: {ScriptPath}, Package: {ScriptPackage.Id}.{ScriptPackage.Version}, Project: {Project?.FullName ?? "null"}";
}

/*
 * Publishes diagnostic folders into the solution's diagnostics protocol model, keyed by title, so
 * the other side can list them. These include the settings, the shell and solution caches, the
 * temporary logs and the event logs. Registration happens once, in the constructor; nothing here
 * removes or refreshes entries later.
 */
using JetBrains.Application.BuildScript;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.PersistentMap;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;
using JetBrains.Rider.Model;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[SolutionComponent]
public class RiderSpecialPathsHost
{
  private readonly IViewableMap<string, RdSpecialPath> myPaths;
  private readonly ProductSettingsLocation mySettingsLocation;
  private readonly ISolutionCaches mySolutionCaches;
  private readonly ShellCaches myShellCaches;
  private readonly EventLogConfiguration myEventLogConfiguration;

  public RiderSpecialPathsHost(SolutionModel solutionModel, ProductSettingsLocation settingsLocation, ISolutionCaches solutionCaches, ShellCaches shellCaches, EventLogConfiguration eventLogConfiguration)
  {
    mySettingsLocation = settingsLocation;
    mySolutionCaches = solutionCaches;
    myShellCaches = shellCaches;
    myEventLogConfiguration = eventLogConfiguration;
    // This is the live protocol map, and writing to it is what publishes an entry.
    myPaths = solutionModel.GetCurrentSolution().GetDiagnosticsModel().SpecialPaths;
    RegisterPaths();
  }

  private void RegisterPaths()
  {
    AddFolder("UserSettingsRoamingDir", mySettingsLocation.GetUserSettingsRoamingDir(ApplicationHostDetails.Camel), "R# User settings");
    AddFolder("UserSettingsRoamingDir", mySettingsLocation.GetUserSettingsRoamingDir(ApplicationHostDetails.Default), "R# global settings");
    AddFolder("ShellCacheFolder", myShellCaches.Location, "R# Shell Caches");
    // Uses the parent of the folder returned by GetCacheFolder, so the entry points one level
    // above it.
    AddFolder("SolutionCacheFolder", mySolutionCaches.GetCacheFolder().Parent, "R# Solution Caches");
    AddFolder("JetLogs", Logger.LogFolderPath, "R# Temp Logs");
    // Builds the event log data path followed by logs/FUS, with both segments interned.
    AddFolder("BackendFUSLogs", myEventLogConfiguration.GetEventLogDataPath().Combine("logs", FileSystemPathInternStrategy.Intern).Combine("FUS", FileSystemPathInternStrategy.Intern), "R# FUS Logs");
  }

  private void AddFolder(string title, FileSystemPath path, string description = "")
  {
    // The indexer replaces any existing entry with the same title, so for a repeated title the
    // last call wins.
    myPaths[title] = new RdSpecialPath(title, description, path.ToString(), RdSpecialPathKind.Folder);
  }

  private void AddFile(string title, FileSystemPath path, string description = "")
  {
    myPaths[title] = new RdSpecialPath(title, description, path.ToString(), RdSpecialPathKind.File);
  }
}

/*
 * Enumerates four outcomes of checking a package source: none, valid, unknown source, or unknown
 * source type.
 */
using System.Collections.Immutable;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DotNetCore;
using JetBrains.ProjectModel.NuGet.Impl;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;

public enum SourceValidity
{
    None,
    Valid,
    UnknownSource,
    UnknownSourceType
}

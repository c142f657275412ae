using System;
using JetBrains.Util;
using NuGet.Packaging;

namespace JetBrains.Rider.Backend.Features.NuGet;

/// <summary>
/// Every field except the package path is optional, because a nuspec may leave out any of its
/// licence or author details.
/// </summary>
public sealed record NuGetNuspecLegalInfo(
  VirtualFileSystemPath PackagePath,
  string? LicenseExpression,
  Uri? LicenseUrl,
  LicenseMetadata? LicenseMetadata,
  string? Copyright,
  string? Authors,
  string? ProjectUrl);

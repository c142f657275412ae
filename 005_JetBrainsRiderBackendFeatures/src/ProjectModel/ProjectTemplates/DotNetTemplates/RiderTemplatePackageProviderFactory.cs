using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Util;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Abstractions.TemplatePackage;
using Microsoft.TemplateEngine.Utils;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  /// <summary>
  /// The template engine's source of templates from given folders: the template packages (.nupkg)
  /// in each folder, and the templates (folders with a .template.config) under it.
  /// </summary>
  public class RiderTemplatePackageProviderFactory : ITemplatePackageProviderFactory
  {
    private readonly IReadOnlyCollection<FileSystemPath> myFolders;

    public RiderTemplatePackageProviderFactory(IEnumerable<FileSystemPath> folders)
    {
      myFolders = folders.Where(folder => folder != null && !folder.IsEmpty).ToList();
    }

    public Guid Id { get; } = new Guid("5C8AE8C8-3A02-4BE3-9E43-5F0C3F4D8D12");

    public string DisplayName => "Template folders";

    public ITemplatePackageProvider CreateProvider(IEngineEnvironmentSettings settings)
    {
      var existing = myFolders.Where(folder => Directory.Exists(folder.FullPath)).ToList();
      var packages = existing.SelectMany(folder => Directory.GetFiles(folder.FullPath, "*.nupkg")).ToList();
      return new DefaultTemplatePackageProvider(this, settings, packages, existing.Select(folder => folder.FullPath).ToList());
    }
  }
}

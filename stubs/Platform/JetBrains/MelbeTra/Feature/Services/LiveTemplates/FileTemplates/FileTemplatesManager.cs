// Stand-in for the vendor platform's FileTemplatesManager: the file templates that the settings hold,
// and the making of a file from one: the template's text (its fields given the values passed, its
// sections left in) under the template's extension, added by the product.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates
{
  public abstract class FileTemplatesManager
  {
    protected abstract StoredTemplatesProvider Templates { get; }

    public IEnumerable<Template> GetAllFileTemplatess() => Templates.Templates.Where(template => template.IsFileTemplate);

    public Task<IProjectFile> CreateFileFromTemplateAsync(string fileName, ProjectFolderWithLocation folder, Template template,
      TargetFrameworkId targetFrameworkId = null, FileCreationParameters parameters = null, IFileCreationContext context = null,
      IDictionary<string, string> fieldValues = null, ISet<Guid> disabledSections = null)
    {
      var extension = "." + FileTemplateProperties.Extension.Get(template).Trim().TrimStart('.');
      if (fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
        fileName = fileName.Substring(0, fileName.Length - extension.Length);
      var text = template.Text;
      foreach (var (field, value) in fieldValues ?? new Dictionary<string, string>())
        text = text.Replace("$" + field + "$", value);
      return Task.FromResult(CreateFile(fileName, text, parameters ?? new FileCreationParameters(extension), folder, context));
    }

    protected abstract IProjectFile CreateFile(string fileNameNoExtension, string text, FileCreationParameters parameters, ProjectFolderWithLocation targetFolder, IFileCreationContext context);
  }
}

/*
 * Contract for loading project templates from given source paths, optionally from a cache, plus
 * cleanup.
 */
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates
{
    public interface IProjectTemplatesIntegration
    {
        TemplatesList LoadTemplates(IReadOnlyCollection<FileSystemPath> sources, bool creatingSolution, bool useCachedTemplates = false);
        void Cleanup();
    }
}

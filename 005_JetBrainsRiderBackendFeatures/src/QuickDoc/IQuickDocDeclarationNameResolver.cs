/*
 * Contract returning a declaration name for quick documentation from a data context.
 */
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl.DataContext;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
    public interface IQuickDocDeclarationNameResolver
    {
        string GetDeclarationName(IDataContext dataContext);
    }
}

using System;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework
{
  /// <summary>
  /// The classes the entity-framework dialogs offer: the model classes and the database-context
  /// classes, each sorted by presentation.
  /// </summary>
  public class EntityFrameworkClassesData : ScaffoldingDialogData
  {
    public ScaffoldingClassPresentation[] ModelClasses { get; }

    public ScaffoldingClassPresentation[] DataContextClasses { get; }

    public EntityFrameworkClassesData() : this(Array.Empty<ScaffoldingClassPresentation>(), Array.Empty<ScaffoldingClassPresentation>())
    {
    }

    public EntityFrameworkClassesData(ScaffoldingClassPresentation[] modelClasses, ScaffoldingClassPresentation[] dataContextClasses)
    {
      ModelClasses = modelClasses;
      DataContextClasses = dataContextClasses;
      Array.Sort(ModelClasses, GetComparer());
      Array.Sort(DataContextClasses, GetComparer());
    }
  }
}

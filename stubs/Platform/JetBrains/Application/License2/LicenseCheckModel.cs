// Stand-in for the vendor platform's licence check state: the entities the licence allows.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace JetBrains.Application.License2
{
  public sealed class LicenseCheckModel
  {
    public IViewableProperty<IReadOnlyCollection<ILicensedEntity>> AllowedEntities { get; } =
      new ViewableProperty<IReadOnlyCollection<ILicensedEntity>>(new List<ILicensedEntity>());
  }
}

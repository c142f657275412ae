/*
 * Carries the warnings-as-errors flag that OpenProfile registers into each SDK container.
 */
namespace JetBrains.DotTrace.Sdk;

public record DotTraceSdkContainerOptions(bool TreatSnapshotConvertingWarningsAsErrors)
{
  public bool TreatSnapshotConvertingWarningsAsErrors { get; init; } = TreatSnapshotConvertingWarningsAsErrors;
}

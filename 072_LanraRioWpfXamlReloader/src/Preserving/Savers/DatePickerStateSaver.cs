/*
 * Captures DatePicker state by building an ElementState from each DatePicker.
 */
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class DatePickerStateSaver() : StateSaver<DatePicker, ElementState>(e => new ElementState(e))
{
}

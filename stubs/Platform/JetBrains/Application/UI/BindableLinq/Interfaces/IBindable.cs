// Stand-in for the vendor platform's IBindable: a value that a dialog's view binds to, which tells
// of each change of its value.
using System.ComponentModel;

namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IBindable<T> : INotifyPropertyChanged
  {
    T Value { get; set; }
  }
}

// Stand-in for the vendor platform's Shell: the running shell, whose components code without a
// container of its own asks for.
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;

namespace JetBrains.MelbeTra.Resources.Shell
{
  [ShellComponent]
  public class Shell
  {
    private readonly IComponentContainer myContainer;

    public Shell(IComponentContainer container)
    {
      myContainer = container;
      Instance = this;
    }

    public static Shell Instance { get; private set; }

    /// <summary>Whether the product runs in its developers' internal mode (never here).</summary>
    public bool IsInInternalMode => false;

    public JetBrains.Application.Threading.IShellLocks Locks => GetComponent<JetBrains.Application.Threading.IShellLocks>();
    public T GetComponent<T>() where T : class => (T)myContainer.GetComponent(typeof(T));
    public T TryGetComponent<T>() where T : class => myContainer.GetComponents(typeof(T)).FirstOrDefault() as T;
  }
}

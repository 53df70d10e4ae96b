using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MyApp.Application.Infrastructure.Models;

/// <summary>
/// Model d'un formulari: avisa de cada canvi i sap si és nou i si té canvis.
/// </summary>
public abstract class BaseModel : INotifyPropertyChanged
{
    public Guid Id { get; set; }
    public bool IsNew { get; private set; }
    public bool IsDirty { get; private set; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        IsDirty = true;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        return true;
    }

    public void SetIsNew() => IsNew = true;

    public void SetIsClean() => IsDirty = false;
}

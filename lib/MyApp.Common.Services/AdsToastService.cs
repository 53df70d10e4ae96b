using MyApp.Common.Enums;

namespace MyApp.Common.Services;

public interface IAdsToastService
{
    event Action<string, AdsToastLevel> OnShow;
    void ShowToast(string message, AdsToastLevel level);
}

/// <summary>
/// Avisa el component AdsToast de cada missatge que s'ha de mostrar.
/// </summary>
public class AdsToastService : IAdsToastService
{
    public event Action<string, AdsToastLevel> OnShow;

    public void ShowToast(string message, AdsToastLevel level) => OnShow?.Invoke(message, level);
}

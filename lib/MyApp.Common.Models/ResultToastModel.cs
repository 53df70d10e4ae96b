using MyApp.Common.Enums;
using MyApp.Common.Wrapper;

namespace MyApp.Common.Models;

/// <summary>
/// Missatge i nivell del toast que mostra el resultat d'una operació.
/// </summary>
public class ResultToastModel
{
    public string ResultDescription { get; }
    public AdsToastLevel AdsToastLevel { get; }

    public ResultToastModel(Result<int> result)
    {
        ResultDescription = result.Messages.FirstOrDefault() ?? string.Empty;
        AdsToastLevel = result.Succeeded ? AdsToastLevel.Success : AdsToastLevel.Error;
    }
}

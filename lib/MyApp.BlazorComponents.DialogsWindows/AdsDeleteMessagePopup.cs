namespace MyApp.BlazorComponents.DialogsWindows;

/// <summary>
/// Confirmació d'una eliminació: el missatge amb el botó principal de perill.
/// </summary>
public class AdsDeleteMessagePopup : AdsMessagePopup
{
    protected override string PrimaryCssClass => "btn-danger";
}

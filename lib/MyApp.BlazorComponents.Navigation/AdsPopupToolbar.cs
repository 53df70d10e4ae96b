namespace MyApp.BlazorComponents.Navigation;

/// <summary>
/// Barra d'eines d'un popup: la de la pàgina, sense títol.
/// </summary>
public class AdsPopupToolbar : AdsPageToolbar
{
}

using Microsoft.AspNetCore.Components.Authorization;

namespace MyApp.Application.Infrastructure.Auth;

public class SessioDto
{
    public int CodiEmpresa { get; init; }
}

public interface ISessioInfoService
{
    SessioDto GetSessio();
}

/// <summary>
/// Dades de la sessió de l'usuari que ha iniciat la sessió: l'empresa és la del seu claim "CodiEmpresa".
/// </summary>
public class SessioInfoService : ISessioInfoService
{
    private readonly AuthenticationStateProvider _authenticationStateProvider;

    public SessioInfoService(AuthenticationStateProvider authenticationStateProvider)
    {
        _authenticationStateProvider = authenticationStateProvider ?? throw new ArgumentNullException("AuthenticationStateProvider not injected!");
    }

    public SessioDto GetSessio()
    {
        // En un circuit de Blazor Server l'estat d'autenticació ja és resolt
        var user = _authenticationStateProvider.GetAuthenticationStateAsync().GetAwaiter().GetResult().User;
        return new SessioDto { CodiEmpresa = int.TryParse(user.FindFirst("CodiEmpresa")?.Value, out int codiEmpresa) ? codiEmpresa : 0 };
    }
}

using Microsoft.AspNetCore.Http;
using MyApp.Application.Infrastructure.Auth;

namespace MyApp.Facade.UI;

/// <summary>
/// Base de les façanes: dona les dades de la sessió (sessioDto).
/// </summary>
public abstract class BaseFacade
{
    private readonly ISessioInfoService _sessioInfoService;

    protected BaseFacade(IServiceProvider provider, IHttpContextAccessor ctxAccessor, ISessioInfoService sessioInfoService)
    {
        _sessioInfoService = sessioInfoService ?? throw new ArgumentNullException("SessioInfoService not injected!");
    }

    protected SessioDto sessioDto => _sessioInfoService.GetSessio();
}

// Stand-in for MyApp's sign-in service (not rebuilt here): signs every request in as the user that the
// settings' section "Usuari" names (Nom, Rols, CodiEmpresa). It checks no password: a plain stand-in.
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace SignIn.StandIn
{
    public class SignInStandInHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        public const string Scheme = "SignInStandIn";
        private readonly IConfiguration _configuration;

        public SignInStandInHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger,
            UrlEncoder encoder, IConfiguration configuration) : base(options, logger, encoder)
        {
            _configuration = configuration;
        }

        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            var usuari = _configuration.GetSection("Usuari");
            var claims = new List<Claim>
            {
                new(ClaimTypes.Name, usuari["Nom"] ?? string.Empty),
                new("CodiEmpresa", usuari["CodiEmpresa"] ?? "0")
            };
            claims.AddRange((usuari.GetSection("Rols").Get<string[]>() ?? []).Select(rol => new Claim(ClaimTypes.Role, rol)));
            var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, Scheme));
            return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, Scheme)));
        }
    }

    public static class SignInStandInExtensions
    {
        public static AuthenticationBuilder AddSignInStandIn(this IServiceCollection services) =>
            services.AddAuthentication(SignInStandInHandler.Scheme)
                .AddScheme<AuthenticationSchemeOptions, SignInStandInHandler>(SignInStandInHandler.Scheme, null);
    }
}

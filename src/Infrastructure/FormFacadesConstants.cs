namespace MyApp.Exercicis.StdFormPlugin.Infrastructure
{
    /// <summary>
    /// Constants de les façanes dels formularis (les façanes l'importen amb using static; ara no en fan servir cap).
    /// </summary>
    public static class FormFacadesConstants
    {
    }
}

namespace MyApp.Exercicis.StdSharedPlugin.App.Translations;

/// <summary>
/// Tipus dels textos dels plug-ins d'exercicis (IStringLocalizer&lt;ExercicisTranslation&gt;); sense fitxer de recursos
/// es mostra la mateixa clau.
/// </summary>
public class ExercicisTranslation
{
    public const string Exercici = nameof(Exercici);
}

namespace MyApp.Exercicis.StdFormPlugin;

public partial class _Imports
{
}

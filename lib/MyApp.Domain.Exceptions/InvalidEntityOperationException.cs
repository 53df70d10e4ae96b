namespace MyApp.Domain.Exceptions;

/// <summary>
/// Operació que l'entitat no permet; el missatge es mostra a l'usuari.
/// </summary>
public class InvalidEntityOperationException : Exception
{
    public InvalidEntityOperationException(string message) : base(message)
    {
    }
}

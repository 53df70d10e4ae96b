namespace MyApp.Domain.Contracts;

/// <summary>
/// Marca les entitats que es desen a la base de dades.
/// </summary>
public interface IDbEntity
{
}

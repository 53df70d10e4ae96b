namespace MyApp.Common.Wrapper;

/// <summary>
/// Resultat d'una operació: si ha anat bé, els missatges i les dades.
/// </summary>
public class Result<T>
{
    public bool Succeeded { get; set; }
    public List<string> Messages { get; set; } = new();
    public T Data { get; set; }

    public static Task<Result<T>> SuccessAsync(T data, string message) =>
        Task.FromResult(new Result<T> { Succeeded = true, Data = data, Messages = { message } });

    public static Task<Result<T>> FailAsync(T data, string message) =>
        Task.FromResult(new Result<T> { Succeeded = false, Data = data, Messages = { message } });
}

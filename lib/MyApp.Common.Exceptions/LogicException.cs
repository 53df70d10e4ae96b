using Microsoft.Extensions.Logging;

namespace MyApp.Common.Exceptions;

/// <summary>
/// Operació que la lògica de l'aplicació no permet, amb el nivell amb què s'ha de registrar.
/// </summary>
public class LogicException : Exception
{
    public LogLevel LogLevel { get; }

    public LogicException(string message, LogLevel logLevel) : base(message) => LogLevel = logLevel;
}

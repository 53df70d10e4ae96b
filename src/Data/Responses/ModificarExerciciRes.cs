/*
 * Outcome of a change: a result code and its message, empty by default.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;

namespace MyApp.Exercicis.StdFormPlugin.Data.Responses
{
    public record ModificarExerciciRes : IModificarRes
    {
        public int ResultCode { get; init; }
        public string ResultMessage { get; init; } = string.Empty;
    }
}

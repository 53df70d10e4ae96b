/*
 * Response to creating an exercise. It carries the new record's Id, its key values, and the
 * outcome code and message.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Data.Responses
{
    public record AltaExerciciRes : IAltaRes
    {
        public Guid Id { get; init; }
        public ExerciciPkeysReq PkeysDto { get; init; }
        public int ResultCode { get; init; }
        public string ResultMessage { get; init; } = string.Empty;
    }
}

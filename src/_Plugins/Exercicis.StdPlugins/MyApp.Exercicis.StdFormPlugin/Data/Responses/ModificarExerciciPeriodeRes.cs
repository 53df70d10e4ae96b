using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;
using MyApp.Common.I18n;

namespace MyApp.Exercicis.StdFormPlugin.Data.Responses
{
    public record ModificarExerciciPeriodeRes : IModificarRes
    {
        public ExerciciPeriodeReqDto PkeysDtoOrigen { get; init; }
        public ExerciciPeriodeReqDto PkeysDtoNou { get; init; }
        public int ResultCode { get; init; }
        public string ResultMessage { get; init; } = string.Empty;
    }
}

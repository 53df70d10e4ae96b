/*
 * Part of the period modification response that holds the period's key values before and after the
 * change.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Data.Responses
{
    public partial record ModificarExerciciPeriodeRes : IModificarRes
    {
        public ExerciciPeriodePkeysReq PkeysDtoOrigen { get; init; }
        public ExerciciPeriodePkeysReq PkeysDtoNou { get; init; }
    }
}

/*
 * FluentValidation rules for ExerciciPeriodeModel. The company, exercise and period codes must
 * each be greater than zero, and each failure gets a localized message.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;

namespace MyApp.Exercicis.StdFormPlugin.Validators;

public class ExerciciPeriodeModelValidator : AbstractValidator<ExerciciPeriodeModel>
{
    public ExerciciPeriodeModelValidator(IStringLocalizer<ExercicisTranslation> localizer)
    {
        // The rules run independently, so a model with all three codes at 0 produces three errors,
        // one per property.
        RuleFor(request => request.CodiEmpresa).GreaterThan(0).WithMessage(x => localizer["Empresa és un camp obligatori!"]);
        RuleFor(request => request.CodiExercici).GreaterThan(0).WithMessage(x => localizer["Exercici és un camp obligatori!"]);
        RuleFor(request => request.CodiPeriode).GreaterThan(0).WithMessage(x => localizer["Periode és un camp obligatori!"]);
    }
}

/*
 * Lists every SNEnum value with the Name of its Display attribute for the drop-downs; the list is
 * built synchronously and returned as an already finished task.
 */
using System.ComponentModel.DataAnnotations;
using MyApp.Common.Enums;
using MyApp.Common.Extensions;

namespace MyApp.Application.Features.EnumFeatures.Services;

public interface IObtenirEnumsSvc
{
    Task<List<SNTypeWrapper>> GetSNMinimalAsync();
}

public class ObtenirEnumsSvc : IObtenirEnumsSvc
{
    /// <summary>
    /// Valors S/N amb el seu nom per als desplegables.
    /// </summary>
    public Task<List<SNTypeWrapper>> GetSNMinimalAsync() =>
        Task.FromResult(Enum.GetValues<SNEnum>()
            .Select(t => new SNTypeWrapper { Type = t, DisplayText = t.GetAttribute<DisplayAttribute>().Name })
            .ToList());
}

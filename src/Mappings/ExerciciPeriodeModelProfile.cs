/*
 * AutoMapper profile that maps the ExerciciPeriode entity to its form model, and that model to a
 * modify request; both maps are one-way.
 */
using AutoMapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Mappings
{
    public class ExerciciPeriodeModelProfile: Profile
    {
        public ExerciciPeriodeModelProfile()
        {
            CreateMap <ExerciciPeriode, ExerciciPeriodeModel> ();
            CreateMap <ExerciciPeriodeModel, ModificarExerciciPeriodeReq>();
        }
    }
}

/*
 * AutoMapper profile that maps the Exercici entity to its form model, and that model to add or
 * modify requests.
 */
using AutoMapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Mappings
{
    public class ExerciciModelProfile: Profile
    {
        public ExerciciModelProfile()
        {
            CreateMap <Exercici, ExerciciModel> ();
            // Both request maps are one-way; no reverse map is declared.
            CreateMap <ExerciciModel, AltaExerciciReq>();
            CreateMap <ExerciciModel, ModificarExerciciReq>();

        }
    }
}

/*
 * Builds an ExerciciModel step by step: callers set the company code and the S/N wrappers, then
 * GetModel hands over the finished instance.
 */
using MyApp.Common.Enums;
using MyApp.Common.Extensions;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using System.ComponentModel.DataAnnotations;

namespace MyApp.Exercicis.StdFormPlugin.Builders
{
    public class ExerciciModelBuilder : IExerciciModelBuilder {

        private ExerciciModel _model = new();

        public ExerciciModelBuilder() {
            Reset();
        }

        public void Reset() {
            _model = new();
        }

        public void AssignaDadesTreball(int codiEmpresa) {
            _model.CodiEmpresa = codiEmpresa;
        }

        public void AssignaSNEnus() {
            _model.Activat = GetSNTypeWrapper(_model.CodiActivat);
            _model.Tancat = GetSNTypeWrapper(_model.CodiTancat);
        }

        private static SNTypeWrapper GetSNTypeWrapper(SNEnum codi) {
            return new SNTypeWrapper() { Type = codi, DisplayText = codi.GetAttribute<DisplayAttribute>().Name };
        }

        public ExerciciModel GetModel() {
            ExerciciModel model = _model;
            
            // GetModel marks the model as new and clean. Reset then swaps in a fresh instance, so
            // later builder calls never touch the returned model.
            model.SetIsNew();
            model.SetIsClean();
            Reset();
            
            return model;
        }
    }
}

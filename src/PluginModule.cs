/*
 * Autofac module that sets up the plugin's services when the host registers it. Load registers the
 * FluentValidation validators and the form and grid controllers against their interfaces. It then
 * adds the Facade, AutoMapper profile, DotnetsvcsModule and MediatR handler registrations, all
 * scanned from this same assembly. Components and MediatR handlers that need an IValidator or a
 * controller interface get the types registered here.
 */
using Autofac;
using AutoMapper.Contrib.Autofac.DependencyInjection;
using FluentValidation;
using MediatR.Extensions.Autofac.DependencyInjection;
using MediatR.Extensions.Autofac.DependencyInjection.Builder;
using Module = Autofac.Module;
using DotnetsvcsModule = MyApp.CompositionRoot.DependencyInjection.DotnetsvcsModule<MyAppExt.Db.Contexts.ExtendedAppDbContext>;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Validators;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Controllers;
using MyApp.Facade.UI.Infrastructure.DependencyInjection;
using MyApp.CompositionRoot.DependencyInjection;

namespace MyApp.Exercicis.StdFormPlugin;

public sealed class PluginModule : Module
{
    #region - - - - - - - Methods - - - - - - -
    /// <summary>
    /// Autofac calls this once, when the module is registered on the container builder.
    /// </summary>
    protected override void Load(ContainerBuilder builder)
    {
        #region - - - Validators DI - - -

        #region - ExerciciModel -

        // InstancePerDependency gives each resolve a new validator, and with it a new localizer
        // dependency.
        builder.RegisterType<ExerciciModelValidator>()
                .As<IValidator<ExerciciModel>>()
                .InstancePerDependency();
        #endregion

        #region - AltaExerciciReq -

        builder.RegisterType<AltaExerciciReqValidator>()
                .As<IValidator<AltaExerciciReq>>()
                .InstancePerDependency();
        #endregion

        #region - ModificarExerciciReq -

        builder.RegisterType<ModificarExerciciReqValidator>()
                .As<IValidator<ModificarExerciciReq>>()
                .InstancePerDependency();
        #endregion

        #region - EliminarExerciciReq -

        builder.RegisterType<EliminarExerciciReqValidator>()
                .As<IValidator<EliminarExerciciReq>>()
                .InstancePerDependency();
        #endregion

        #region - ExerciciPeriodeModel -

        builder.RegisterType<ExerciciPeriodeModelValidator>()
                .As<IValidator<ExerciciPeriodeModel>>()
                .InstancePerDependency();
        #endregion

        #region - ModificarExerciciPeriodeReq -

        builder.RegisterType<ModificarExerciciPeriodeReqValidator>()
                .As<IValidator<ModificarExerciciPeriodeReq>>()
                .InstancePerDependency();
        #endregion

        #endregion

        #region - Controllers DI -

        // Each controller is exposed only through its interface, so consumers must ask for
        // IExerciciFormController, IExerciciPeriodeGridController or
        // IExerciciPeriodeFormController, not the concrete class.
        builder.RegisterType<ExerciciFormController>()
               .As<IExerciciFormController>()
               .InstancePerDependency();

        builder.RegisterType<ExerciciPeriodeGridController>()
               .As<IExerciciPeriodeGridController>()
               .InstancePerDependency();

        builder.RegisterType<ExerciciPeriodeFormController>()
               .As<IExerciciPeriodeFormController>()
               .InstancePerDependency();

        #endregion

        // FacadeBuilder services:
        builder.AddFacade(ThisAssembly, ThisAssembly); // References add Facade services from a given "assembly"

        // AutoMapper.Contrib services:
        builder.RegisterAutoMapper(ThisAssembly); // It uses the AutoMapper.Profile derived class in the given assembly

        // DotnetsvcsModule services:
        builder.RegisterModule(new DotnetsvcsModule(ThisAssembly, ThisAssembly)); // References add Application/Infrastructure services from a given "assembly"

        // mediator module
        var configuration = MediatRConfigurationBuilder
            .Create(ThisAssembly) // References add MediatR services from a given "assembly"
            .WithAllOpenGenericHandlerTypesRegistered()
            .Build();
        // WithAllOpenGenericHandlerTypesRegistered also registers generic handlers found in
        // ThisAssembly, in addition to the closed ones.
        builder.RegisterMediatR(configuration); // MediatR DI has to know which assemblies to scan
    }
    #endregion
}

using MyApp.Common.Enums;
using MyApp.Exercicis.StdSharedPlugin.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;

namespace MyApp.Exercicis.StdFormPlugin.Pages
{
    /// <summary>
    /// page is responable for put the form on place.
    /// In fact pages main purpose is to render components and form while it manages its lifecycle based on 
    /// data that comes from its endpoints.
    /// </summary>
    [Authorize(Roles = "Admin,User,Administracio")]
    [Route("/exercici_form/")]
    [Route("/exercici_form/{Id:guid}")]
    public partial class ExerciciFormView: ExerciciFormViewBase
    {
    }
}

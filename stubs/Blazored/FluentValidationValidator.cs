// Stand-in for Blazored.FluentValidation (not served here): runs the registered FluentValidation validator for an EditForm, written from the plug-ins' calls.
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation;

/// <summary>Validates the EditForm's model with the IValidator&lt;T&gt; registered for its runtime type; does nothing if none is.</summary>
public class FluentValidationValidator : ComponentBase, IDisposable
{
    private IValidator _validator;
    private ValidationMessageStore _messages;
    private EditContext _hookedContext;

    [Inject] protected IServiceProvider ServiceProvider { get; set; }

    [CascadingParameter] protected EditContext EditContext { get; set; }

    /// <summary>
    /// This stub never reads DisableAssemblyScanning and only looks for a validator registered in
    /// the service provider, whereas Blazored.FluentValidation, with the flag false, also searches
    /// assemblies for a validator.
    /// </summary>
    [Parameter] public bool DisableAssemblyScanning { get; set; }

    protected override void OnInitialized()
    {
        if (EditContext == null)
            throw new InvalidOperationException($"{nameof(FluentValidationValidator)} needs a cascading EditContext (put it inside an EditForm).");

        _validator = ServiceProvider.GetService(typeof(IValidator<>).MakeGenericType(EditContext.Model.GetType())) as IValidator;
        if (_validator == null)
            return;

        _hookedContext = EditContext;
        _messages = new ValidationMessageStore(_hookedContext);
        _hookedContext.OnValidationRequested += ValidateModel;
        _hookedContext.OnFieldChanged += ValidateField;
    }

    private void ValidateModel(object sender, ValidationRequestedEventArgs e)
    {
        var result = _validator.Validate(new ValidationContext<object>(_hookedContext.Model));
        _messages.Clear();
        foreach (var error in result.Errors)
            _messages.Add(_hookedContext.Field(error.PropertyName), error.ErrorMessage);
        _hookedContext.NotifyValidationStateChanged();
    }

    private void ValidateField(object sender, FieldChangedEventArgs e)
    {
        var field = e.FieldIdentifier;
        if (!ReferenceEquals(field.Model, _hookedContext.Model))
            return;
        var result = _validator.Validate(new ValidationContext<object>(_hookedContext.Model));
        _messages.Clear(field);
        foreach (var error in result.Errors.Where(error => error.PropertyName == field.FieldName))
            _messages.Add(field, error.ErrorMessage);
        _hookedContext.NotifyValidationStateChanged();
    }

    public void Dispose()
    {
        if (_hookedContext == null)
            return;
        _hookedContext.OnValidationRequested -= ValidateModel;
        _hookedContext.OnFieldChanged -= ValidateField;
        _messages.Clear();
        _hookedContext.NotifyValidationStateChanged();
    }
}

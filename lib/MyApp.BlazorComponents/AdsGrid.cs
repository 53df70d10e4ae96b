using DevExpress.Blazor;

namespace MyApp.BlazorComponents;

/// <summary>
/// Graella de MyApp (la DxGrid, amb la seva IGrid).
/// </summary>
public class AdsGrid : DxGrid
{
}

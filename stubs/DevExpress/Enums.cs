// Stand-in for DevExpress.Blazor (not served here): the enums the plug-ins pass to the plain-HTML components.
namespace DevExpress.Blazor;

public enum ButtonRenderStyle { Primary, Secondary, Success, Danger, Warning }

public enum ToolbarItemAlignment { Default, Left, Right }

public enum ToolbarItemRenderStyleMode { Contained, Plain }

public enum CaptionPosition { Horizontal, Vertical }

public enum TabsRenderMode { AllAtOnce, OnDemand }

public enum Orientation { Horizontal, Vertical }

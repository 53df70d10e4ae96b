using System.Reflection;

namespace MyApp.Common.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// Atribut del membre de l'enum, o null si no en té.
    /// </summary>
    public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute =>
        value.GetType().GetField(value.ToString())?.GetCustomAttribute<TAttribute>();
}

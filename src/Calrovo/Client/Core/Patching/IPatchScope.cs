namespace Calrovo.Client.Core.Patching;

/// <summary>
/// A module's accumulation of applied patches.
/// </summary>
public interface IPatchScope
{
    /// <summary>
    /// Installs a prefix; returns false with an error instead of throwing.
    /// </summary>
    bool TryPrefix(System.Reflection.MethodBase target, System.Reflection.MethodInfo prefix, out string error);

    /// <summary>See <see cref="TryPrefix"/>.</summary>
    bool TryPostfix(System.Reflection.MethodBase target, System.Reflection.MethodInfo postfix, out string error);

    /// <summary>
    /// Removes the patches applied through this scope.
    /// </summary>
    void Rollback();
}

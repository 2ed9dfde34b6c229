/*
 * IPatcher on Harmony: a scope a Harmony id, so that its Rollback removes only its own patches.
 */
using System;
using System.Reflection;
using HarmonyLib;

namespace Calrovo.Client.Core.Patching;

/// <summary>
/// Gives every opened scope its own Harmony instance whose id is the module id plus a new GUID, so
/// two scopes never share an owner and Rollback unpatches only what that scope applied. Patch
/// exceptions are caught and turned into a false result carrying the message.
/// </summary>
public sealed class HarmonyPatcher : IPatcher
{
    public IPatchScope Open(string moduleId) => new Scope(new Harmony(moduleId + "." + Guid.NewGuid()));

    private sealed class Scope(Harmony harmony) : IPatchScope
    {
        public bool TryPrefix(MethodBase target, MethodInfo prefix, out string error) => TryPatch(target, new(prefix), null, out error);

        public bool TryPostfix(MethodBase target, MethodInfo postfix, out string error) => TryPatch(target, null, new(postfix), out error);

        public void Rollback() => harmony.UnpatchAll(harmony.Id);

        private bool TryPatch(MethodBase target, HarmonyMethod? prefix, HarmonyMethod? postfix, out string error)
        {
            // Empty on success, so error is never null.
            error = string.Empty;
            try
            {
                harmony.Patch(target, prefix, postfix);
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }
    }
}

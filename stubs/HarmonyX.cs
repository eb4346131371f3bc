// Stand-in for HarmonyX's Harmony.UnpatchSelf (HarmonyX is not served here). Lib.Harmony, which
// is served, does all the patching.
namespace HarmonyLib {
    public static class HarmonyXExtensions {
        /// <summary>Removes every patch that this Harmony instance made.</summary>
        public static void UnpatchSelf(this Harmony harmony) => harmony.UnpatchAll(harmony.Id);
    }
}

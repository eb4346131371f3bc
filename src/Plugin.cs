/*
 * Replaces the base mod's item, equipment and buff text with Simplified Chinese while the game
 * language is zh-CN, and leaves gameplay alone. Awake reads the base plugin's Items, Equipment and
 * Buffs collections by reflection to find the tokens and buff definitions that exist in the
 * running build. It then hooks the game's token lookup and, when the matching plugins are loaded,
 * patches two of their methods with Harmony. Each lookup of an active token re-reads the English
 * source, translates it through Translation and caches the result. The static hook callbacks reach
 * the plugin's state through instance, and a failure during setup removes every hook again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Bootstrap;
using HarmonyLib;
using R2API.Utils;
using RoR2;
using UnityEngine;

namespace Rota2Zh {
    [BepInPlugin(Guid, "RiskOfTheAncients2_zh", "1.0.1")]
    [BepInDependency("droppod.lookingglass", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("local.profilefive.chinese", BepInDependency.DependencyFlags.SoftDependency)]
    [NetworkCompatibility(CompatibilityLevel.NoNeedForSync, VersionStrictness.DifferentModVersionsAreOk)]
    [BepInDependency("Zalrator.RiskOfTheAncients2", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    public sealed class Plugin : BaseUnityPlugin {
        public const string Guid = "local.riskoftheancients2.zh";
        public const string BaseGuid = "Zalrator.RiskOfTheAncients2";

        /// <summary>
        /// Static hook callbacks reach the plugin's state through this field; it is null before
        /// Awake and after OnDestroy.
        /// </summary>
        static Plugin instance;

        /// <summary>
        /// Tokens whose owning class is registered in the running base mod; only these are ever
        /// translated.
        /// </summary>
        readonly HashSet<string> activeTokens = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Chinese title for each buff definition, used to override buff icon tooltip titles; if
        /// several entries share an owner, the last one wins.
        /// </summary>
        readonly Dictionary<BuffDef, string> buffNames = new Dictionary<BuffDef, string>();
        /// <summary>
        /// Translations keyed by token, a NUL separator and the English source, so a changed
        /// English text misses the cache instead of returning stale Chinese.
        /// </summary>
        readonly Dictionary<string, string> cache = new Dictionary<string, string>(StringComparer.Ordinal);
        /// <summary>
        /// Tokens already warned about, so each warning is logged once per token.
        /// </summary>
        readonly HashSet<string> warned = new HashSet<string>(StringComparer.Ordinal);

        ConfigEntry<bool> enabledSetting;
        Harmony harmony;
        bool languageHooked;

        /// <summary>
        /// True only while the plugin is set up, enabled in config and the current language is
        /// named zh-CN; every hook checks this first.
        /// </summary>
        static bool Chinese =>
            instance != null && instance.enabledSetting.Value && Language.currentLanguage != null &&
            Language.currentLanguage.name == "zh-CN";

        void Awake() {
            instance = this;
            enabledSetting = Config.Bind("General", "Enabled", true,
                "启用远古之雨物品、装备和状态名称的简体中文翻译。只替换文本。");
            try {
                // Throws if the base plugin or its ROTA2.Plugin type is missing, which sends
                // control to the catch that undoes setup.
                Assembly baseAssembly = Chainloader.PluginInfos[BaseGuid].Instance.GetType().Assembly;
                Type basePlugin = baseAssembly.GetType("ROTA2.Plugin", true);
                foreach (string category in new[] { "Items", "Equipment", "Buffs" }) {
                    // Each category is read as a static field of the base plugin; a value that is
                    // not enumerable is skipped.
                    var values = AccessTools.Field(basePlugin, category).GetValue(null) as System.Collections.IEnumerable;
                    if (values == null) continue;
                    foreach (object value in values) {
                        // Entries are matched by the full type name of each registered object, so
                        // tokens for content absent from this build stay inactive.
                        string owner = value.GetType().FullName;
                        foreach (Entry entry in Translation.All) {
                            if (entry.Owner == owner) activeTokens.Add(entry.Token);
                        }
                        if (category == "Buffs") {
                            // Buff objects must expose a BuffDef field; the Unity bool check skips
                            // null or destroyed definitions.
                            BuffDef buffDef = AccessTools.Field(value.GetType(), "BuffDef").GetValue(value) as BuffDef;
                            if (buffDef) {
                                foreach (Entry entry in Translation.All) {
                                    if (entry.Owner == owner) buffNames[buffDef] = entry.Chinese;
                                }
                            }
                        }
                    }
                }

                harmony = new Harmony(Guid);
                // The hook goes on before languageHooked is set, so the catch knows whether it has
                // to be removed.
                On.RoR2.Language.GetLocalizedStringByToken += Lookup;
                languageHooked = true;
                RoR2Application.onLoad += AfterGameLoad;

                // When that plugin is loaded, its Apply(string, string) gets a prefix that
                // bypasses its own substitution for active tokens.
                if (Chainloader.PluginInfos.TryGetValue("local.profilefive.chinese",
                    out PluginInfo profile)) {
                    Type special = profile.Instance.GetType().Assembly.GetType("ProfileOneChinese.SpecialTranslations");
                    MethodInfo apply = special == null ? null :
                        AccessTools.Method(special, "Apply", new[] { typeof(string), typeof(string) });
                    if (apply != null)
                        harmony.Patch(apply, prefix: new HarmonyMethod(typeof(Plugin), nameof(SkipOldWordSubstitution)));
                }

                // When that plugin is loaded, its item description and buff icon update methods
                // get postfixes; a method that cannot be found is simply not patched.
                if (Chainloader.PluginInfos.TryGetValue("droppod.lookingglass", out PluginInfo lookingGlass)) {
                    Assembly assembly = lookingGlass.Instance.GetType().Assembly;
                    Type itemStats = assembly.GetType("LookingGlass.ItemStatsNameSpace.ItemStats");
                    MethodInfo itemText = AccessTools.Method(itemStats, "GetItemDescription");
                    if (itemText != null) harmony.Patch(itemText,
                        postfix: new HarmonyMethod(typeof(Plugin), nameof(AfterItemTooltip)));
                    Type buffText = assembly.GetType("LookingGlass.BuffDescriptions.BuffDescriptionsClass");
                    MethodInfo buffUpdate = AccessTools.Method(buffText, "BuffIconUpdateIcon");
                    if (buffUpdate != null) harmony.Patch(buffUpdate,
                        postfix: new HarmonyMethod(typeof(Plugin), nameof(AfterBuffTooltip)));
                }
                Logger.LogInfo("RiskOfTheAncients2_zh ready: " + activeTokens.Count +
                    " active tokens, " + buffNames.Count + " state names. Base mod DLL, config and gameplay are unchanged.");
            } catch (Exception exception) {
                // Rollback: removes the hook, the load callback and all patches, and empties the
                // token sets, so no translation runs after a failed setup.
                if (languageHooked) {
                    On.RoR2.Language.GetLocalizedStringByToken -= Lookup;
                    languageHooked = false;
                }
                RoR2Application.onLoad -= AfterGameLoad;
                if (harmony != null) harmony.UnpatchSelf();
                activeTokens.Clear();
                buffNames.Clear();
                Logger.LogError("Localization disabled: " + exception);
            }
        }

        /// <summary>
        /// Lets the game produce its string first, then overwrites it in place when a translation
        /// applies.
        /// </summary>
        static string Lookup(On.RoR2.Language.orig_GetLocalizedStringByToken orig, Language self, string token) {
            string result = orig(self, token);
            AfterLookup(self, token, ref result);
            return result;
        }

        void AfterGameLoad() {
            // Removing before adding keeps exactly one subscription while re-applying the hook
            // once the game has loaded.
            On.RoR2.Language.GetLocalizedStringByToken -= Lookup;
            On.RoR2.Language.GetLocalizedStringByToken += Lookup;
            // Cached text may predate the final language data, so it is discarded.
            cache.Clear();
            if (!Chinese) return;

            // Diagnostic only: counts active tokens whose text contains a CJK ideograph in U+3400
            // to U+9FFF and logs the count with one sample token.
            int count = 0;
            foreach (string token in activeTokens) {
                string check = Language.currentLanguage.GetLocalizedStringByToken(token);
                if (Regex.IsMatch(check ?? "", "[\\u3400-\\u9fff]")) count++;
            }
            Logger.LogInfo("Language chain check: " + count + "/" + activeTokens.Count +
                " active tokens display Chinese; Assault Cuirass=" +
                Language.currentLanguage.GetLocalizedStringByToken("ITEM_ASSAULT_CUIRASS_NAME"));
        }

        /// <summary>
        /// Translates from the English text rather than from the Chinese result, because
        /// Translation matches against the English source.
        /// </summary>
        static void AfterLookup(Language language, string token, ref string result) {
            if (!Chinese || language == null || language.name != "zh-CN" || !instance.activeTokens.Contains(token)) return;
            try {
                Language english = Language.english;
                // Without a separate English language there is no source to match against.
                if (english == null || english == language) return;
                string source = english.GetLocalizedStringByToken(token);
                // A lookup that returns the token itself means English has no string for it.
                if (string.IsNullOrEmpty(source) || source == token) return;
                string key = token + "\0" + source;
                if (instance.cache.TryGetValue(key, out string cached)) {
                    result = cached;
                    return;
                }
                if (Translation.TryTranslate(token, source, out string translated)) {
                    // Once the cache holds more than 1024 entries it is emptied, which bounds its
                    // size.
                    if (instance.cache.Count > 1024) instance.cache.Clear();
                    instance.cache[key] = translated;
                    result = translated;
                } else if (instance.warned.Count < 100 && instance.warned.Add(token)) {
                    instance.Logger.LogWarning("Unrecognized source text left unchanged: " + token +
                        ". Check the supported ROTA2 version.");
                }
            } catch (Exception exception) {
                // On an exception the untranslated result is kept, and the 100-token cap does not
                // apply to this warning.
                if (instance.warned.Add(token)) instance.Logger.LogWarning("Skipped token " + token + ": " + exception.Message);
            }
        }

        /// <summary>
        /// Harmony postfix where __0 is the first argument and __result the return value; labels
        /// are replaced only for items whose name token is active.
        /// </summary>
        static void AfterItemTooltip(ItemDef __0, ref string __result) {
            if (!Chinese || !__0 || !instance.activeTokens.Contains(__0.nameToken)) return;
            __result = Translation.TranslateLabels(__result);
        }

        /// <summary>
        /// Harmony prefix: for active tokens, returning false skips the original Apply and returns
        /// __1 unchanged, so the other plugin's word substitution does not touch these strings; all
        /// other tokens run the original.
        /// </summary>
        static bool SkipOldWordSubstitution(string __0, string __1, ref string __result) {
            if (!Chinese || !instance.activeTokens.Contains(__0)) return true;
            __result = __1;
            return false;
        }

        /// <summary>
        /// Postfix that takes the second argument as a BuffIcon and replaces its tooltip title with
        /// the stored Chinese name, but only for buffs collected in Awake.
        /// </summary>
        static void AfterBuffTooltip(RoR2.UI.BuffIcon __1) {
            if (!Chinese || !__1 || !__1.buffDef) return;
            if (!instance.buffNames.TryGetValue(__1.buffDef, out string text)) return;
            RoR2.UI.TooltipProvider provider = __1.GetComponent<RoR2.UI.TooltipProvider>();
            if (provider != null) provider.overrideTitleText = text;
        }

        /// <summary>
        /// Undoes every hook and patch; instance is cleared only if it still points to this object.
        /// </summary>
        void OnDestroy() {
            if (languageHooked) On.RoR2.Language.GetLocalizedStringByToken -= Lookup;
            RoR2Application.onLoad -= AfterGameLoad;
            if (harmony != null) harmony.UnpatchSelf();
            if (instance == this) instance = null;
        }
    }
}

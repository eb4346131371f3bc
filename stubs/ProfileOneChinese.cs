// Stand-in for the Chinese-profile add-on (local.profilefive.chinese, not to be had here): in zh-CN
// it passes every looked-up text through SpecialTranslations.Apply, which puts in its own words.
using System.Collections.Generic;
using BepInEx;

namespace ProfileOneChinese {
    [BepInPlugin("local.profilefive.chinese", "ProfileOneChinese", "1.0.0")]
    public sealed class ChineseProfilePlugin : BaseUnityPlugin {
        void Awake() => On.RoR2.Language.GetLocalizedStringByToken += Profile;

        void OnDestroy() => On.RoR2.Language.GetLocalizedStringByToken -= Profile;

        static string Profile(On.RoR2.Language.orig_GetLocalizedStringByToken orig, RoR2.Language self, string token) {
            string text = orig(self, token);
            return self.name == "zh-CN" ? SpecialTranslations.Apply(token, text) : text;
        }
    }

    public static class SpecialTranslations {
        static readonly KeyValuePair<string, string>[] Words = {
            new KeyValuePair<string, string>("攻击速度", "攻速"),
            new KeyValuePair<string, string>("护甲", "装甲"),
        };

        /// <summary>The text with this profile's word for each of its words.</summary>
        public static string Apply(string token, string text) {
            foreach (KeyValuePair<string, string> word in Words) text = text.Replace(word.Key, word.Value);
            return text;
        }
    }
}

/*
 * Tests the translation plug-in the way the host runs it. Each test builds a Host with a fresh
 * folder, zh-CN as the current language and the plug-ins loaded in order. It then looks texts up
 * through Language, or reads the captured log or the config file.
 */
using System.IO;
using System.Text.RegularExpressions;
using BepInEx.Bootstrap;
using HarmonyLib;
using RoR2;
using Xunit;

namespace Rota2Zh.Tests {
    public class PluginTests {
        [Fact]
        public void StartsWithTheBaseMod() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(Plugin));
            // The 14 tokens equal the base mod's 3 items and equipment × 4 texts each (name,
            // pickup, description, lore), which is 12, plus 2 buff name tokens.
            Assert.Contains("[Info   :RiskOfTheAncients2_zh] RiskOfTheAncients2_zh ready: 14 active tokens, 2 state names.", host.Log);
            // The Host's fresh folder holds no config file, so Bind writes the section with its
            // description line and the default, which the bool converter writes as True.
            Assert.Contains("[General]\n## 启用远古之雨物品、装备和状态名称的简体中文翻译。只替换文本。\nEnabled = True",
                File.ReadAllText("BepInEx/config/local.riskoftheancients2.zh.cfg").ReplaceLineEndings("\n"));
        }

        [Fact]
        public void WithoutTheBaseModTextStaysEnglish() {
            // Set before the Host is built, because no base mod is loaded to put English texts in
            // place. The lookup then falls back to this English string.
            Language.english.SetStringByToken("ITEM_ASSAULT_CUIRASS_NAME", "Assault Cuirass");
            using var host = new Host(typeof(Plugin));
            Assert.Contains("[Error  :RiskOfTheAncients2_zh] Localization disabled: ", host.Log);
            Assert.Equal("Assault Cuirass", Host.Text("ITEM_ASSAULT_CUIRASS_NAME"));
        }

        [Fact]
        public void ActiveTokensShowChineseWithTheCurrentNumbers() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(Plugin));
            Assert.Equal("强袭胸甲", Host.Text("ITEM_ASSAULT_CUIRASS_NAME"));
            Assert.Equal(Host.CuirassDescription, Host.Text("ITEM_ASSAULT_CUIRASS_DESCRIPTION"));
            Language.english.SetStringByToken("ITEM_ASSAULT_CUIRASS_DESCRIPTION", ROTA2.Plugin.Items[0].Texts["ITEM_ASSAULT_CUIRASS_DESCRIPTION"]
                .Replace("20%", "25%"));
            // The description's number is changed from 20% to 25% in English only. The Chinese
            // output follows it, so the translated text takes its numbers from the current English
            // text.
            Assert.Equal(Host.CuirassDescription.Replace("20%", "25%"), Host.Text("ITEM_ASSAULT_CUIRASS_DESCRIPTION"));
        }

        [Fact]
        public void OtherTokensAndLanguagesAreLeftAlone() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(Plugin));
            Language.english.SetStringByToken("ITEM_SYRINGE_NAME", "Soldier's Syringe");
            Assert.Equal("Soldier's Syringe", Host.Text("ITEM_SYRINGE_NAME"));
            Language.currentLanguage = new Language("fr");
            // A language named fr is neither zh-CN nor holds any strings of its own, so the lookup
            // falls back to the English name.
            Assert.Equal("Assault Cuirass", Host.Text("ITEM_ASSAULT_CUIRASS_NAME"));
        }

        [Fact]
        public void ChangedEnglishIsLeftAsItIsWithOneWarning() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(Plugin));
            Language.english.SetStringByToken("ITEM_ASSAULT_CUIRASS_PICKUP", "Allies attack faster.");
            Assert.Equal("Allies attack faster.", Host.Text("ITEM_ASSAULT_CUIRASS_PICKUP"));
            Assert.Equal("Allies attack faster.", Host.Text("ITEM_ASSAULT_CUIRASS_PICKUP"));
            // The changed pickup text is looked up twice, but the warning must be logged only
            // once.
            Assert.Single(Regex.Matches(host.Log, "Unrecognized source text left unchanged: ITEM_ASSAULT_CUIRASS_PICKUP"));
        }

        [Fact]
        public void GameLoadChecksTheChainAndNeverDoublesTheHook() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(Plugin));
            // This hook is added after the plug-in's hook, so it is outermost and counts only
            // lookups made on Language.english, such as those made while a zh-CN text is
            // translated.
            int englishLookups = 0;
            On.RoR2.Language.hook_GetLocalizedStringByToken count = (orig, self, token) => {
                if (self == Language.english) englishLookups++;
                return orig(self, token);
            };
            On.RoR2.Language.GetLocalizedStringByToken += count;
            try {
                RoR2Application.onLoad();
                // Load is raised twice. If the plug-in's hook were added twice, one zh-CN lookup
                // below would count 2 English lookups instead of 1.
                RoR2Application.onLoad();
                Assert.Contains("Language chain check: 14/14 active tokens display Chinese; Assault Cuirass=强袭胸甲", host.Log);
                englishLookups = 0;
                Host.Text("ITEM_ASSAULT_CUIRASS_NAME");
                Assert.Equal(1, englishLookups);
            } finally {
                // Hooks are static and Host.Dispose does not remove them, so without this the
                // counting hook would run in later tests.
                On.RoR2.Language.GetLocalizedStringByToken -= count;
            }
        }

        [Fact]
        public void EnabledFalseInTheConfigFileKeepsEnglish() {
            // TypeDescriptor's bool converter reads "false" in lower case as false.
            using var host = new Host("[General]\nEnabled = false\n", typeof(ROTA2.Plugin), typeof(Plugin));
            Assert.Equal("Assault Cuirass", Host.Text("ITEM_ASSAULT_CUIRASS_NAME"));
        }

        [Fact]
        public void DestroyingThePluginRestoresEnglishAndRemovesItsPatches() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(LookingGlass.LookingGlassPlugin), typeof(Plugin));
            Assert.True(Harmony.HasAnyPatches(Plugin.Guid));
            // Destroy sends OnDestroy to the plug-in. Dispose later destroys it again, which
            // returns at once because the object already tests false.
            UnityEngine.Object.Destroy(Chainloader.PluginInfos[Plugin.Guid].Instance);
            Assert.Equal("Assault Cuirass", Host.Text("ITEM_ASSAULT_CUIRASS_NAME"));
            Assert.False(Harmony.HasAnyPatches(Plugin.Guid));
        }
    }
}

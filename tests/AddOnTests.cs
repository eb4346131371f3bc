/*
 * Tests the translation plug-in alongside the LookingGlass and Chinese-profile add-ons. Each Host
 * loads the base mod, one add-on and then the plug-in, and disposing the Host unloads them.
 */
using LookingGlass.ItemStatsNameSpace;
using ProfileOneChinese;
using RoR2.UI;
using UnityEngine;
using Xunit;

namespace Rota2Zh.Tests {
    public class AddOnTests {
        [Fact]
        public void ItemTooltipGetsChineseLabels() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(LookingGlass.LookingGlassPlugin), typeof(Plugin));
            // At 3 stacks each stat line is Base + PerStack × 2, so attack speed is 20 + 10 × 2 =
            // 40 and armor is 10 + 5 × 2 = 20, under Chinese labels.
            Assert.Equal(Host.CuirassDescription + "\n攻击速度： 40%\n护甲： 20",
                ItemStats.GetItemDescription(ROTA2.Plugin.Items[0].ItemDef, 3));
        }

        [Fact]
        public void BuffIconGetsTheChineseTitle() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(LookingGlass.LookingGlassPlugin), typeof(Plugin));
            BuffIcon icon = new GameObject().AddComponent<BuffIcon>();
            TooltipProvider tooltip = icon.gameObject.AddComponent<TooltipProvider>();
            icon.buffDef = ROTA2.Plugin.Buffs[0].BuffDef;
            icon.UpdateIcon();
            // The LookingGlass hook titles the icon with BuffDef.name, the English "Assault Aura",
            // yet the test expects the Chinese title.
            Assert.Equal("强袭光环", tooltip.overrideTitleText);
        }

        [Fact]
        public void ProfileWordsAreKeptOffActiveTokensOnly() {
            using var host = new Host(typeof(ROTA2.Plugin), typeof(ChineseProfilePlugin), typeof(Plugin));
            // Apply as defined swaps 护甲 for 装甲 for any token, but here the mod's own token must
            // keep 护甲.
            Assert.Equal("护甲", SpecialTranslations.Apply("ITEM_ASSAULT_CUIRASS_NAME", "护甲"));
            Assert.Equal("装甲", SpecialTranslations.Apply("ITEM_SYRINGE_NAME", "护甲"));
            Assert.Equal(Host.CuirassDescription, Host.Text("ITEM_ASSAULT_CUIRASS_DESCRIPTION"));
        }
    }
}

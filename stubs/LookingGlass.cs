// Stand-in for the tooltip add-on LookingGlass (droppod.lookingglass, not to be had here): item
// tooltips with one stat line per stat of the base mod's items, and buff icon titles.
using System.Globalization;
using System.Linq;
using System.Text;
using BepInEx;
using RoR2;
using RoR2.UI;

namespace LookingGlass {
    [BepInPlugin("droppod.lookingglass", "LookingGlass", "1.0.0")]
    public sealed class LookingGlassPlugin : BaseUnityPlugin {
        void Awake() => On.RoR2.UI.BuffIcon.UpdateIcon += BuffDescriptions.BuffDescriptionsClass.BuffIconUpdateIcon;

        void OnDestroy() => On.RoR2.UI.BuffIcon.UpdateIcon -= BuffDescriptions.BuffDescriptionsClass.BuffIconUpdateIcon;
    }
}

namespace LookingGlass.ItemStatsNameSpace {
    public static class ItemStats {
        /// <summary>The item's description in the current language, then a "Label: value" line for
        /// each of its stats at that item count.</summary>
        public static string GetItemDescription(ItemDef itemDef, int itemCount) {
            var text = new StringBuilder(Language.currentLanguage.GetLocalizedStringByToken(itemDef.descriptionToken));
            ROTA2.ItemBase item = ROTA2.Plugin.Items?.FirstOrDefault(candidate => candidate.ItemDef == itemDef);
            foreach (ROTA2.Stat stat in item?.Stats ?? new ROTA2.Stat[0])
                text.Append('\n').Append(stat.Label)
                    .Append((stat.Base + stat.PerStack * (itemCount - 1)).ToString(CultureInfo.InvariantCulture)).Append(stat.Unit);
            return text.ToString();
        }
    }
}

namespace LookingGlass.BuffDescriptions {
    public static class BuffDescriptionsClass {
        /// <summary>Hook on BuffIcon.UpdateIcon: titles the icon's tooltip with the buff's English name.</summary>
        internal static void BuffIconUpdateIcon(On.RoR2.UI.BuffIcon.orig_UpdateIcon orig, BuffIcon self) {
            orig(self);
            TooltipProvider tooltip = self.GetComponent<TooltipProvider>();
            if (self.buffDef && tooltip != null) tooltip.overrideTitleText = self.buffDef.name;
        }
    }
}

// Stand-in for the base mod Zalrator.RiskOfTheAncients2 (not to be had here): two of its items, one
// equipment and two buffs, whose English texts its Awake puts into Language.english, descriptions
// filled with its own numbers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BepInEx;
using RoR2;

namespace ROTA2 {
    [BepInPlugin("Zalrator.RiskOfTheAncients2", "RiskOfTheAncients2", "1.0.0")]
    public sealed class Plugin : BaseUnityPlugin {
        public static List<ItemBase> Items;
        public static List<ContentBase> Equipment;
        public static List<BuffBase> Buffs;

        void Awake() {
            Items = new List<ItemBase> { new Items.AssaultCuirass(), new Items.BladesOfAttack() };
            Equipment = new List<ContentBase> { new Equipment.BlackKingBar() };
            Buffs = new List<BuffBase> { new Buffs.AssaultCuirassBuff(), new Buffs.BlackKingBarBuff() };
            foreach (ContentBase content in Items.Concat(Equipment))
                foreach (KeyValuePair<string, string> text in content.Texts) Language.english.SetStringByToken(text.Key, text.Value);
            foreach (BuffBase buff in Buffs) Language.english.SetStringByToken(buff.NameToken, buff.BuffDef.name);
        }
    }

    /// <summary>An item's or equipment's name, pickup, description and lore in English, by token.</summary>
    public abstract class ContentBase {
        public readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        protected ContentBase(string token, string name, string pickup, string description, string lore, params object[] values) {
            Texts[token + "_NAME"] = name;
            Texts[token + "_PICKUP"] = pickup;
            Texts[token + "_DESCRIPTION"] = string.Format(CultureInfo.InvariantCulture, description, values);
            Texts[token + "_LORE"] = lore;
        }
    }

    /// <summary>A value that grows with the item count: Base for the first stack, PerStack for each other.</summary>
    public sealed class Stat {
        public readonly string Label;
        public readonly float Base;
        public readonly float PerStack;
        public readonly string Unit;

        public Stat(string label, float first, float perStack, string unit) {
            Label = label; Base = first; PerStack = perStack; Unit = unit;
        }
    }

    /// <summary>An item: its ItemDef, and its stats, whose numbers fill its description in order.</summary>
    public abstract class ItemBase : ContentBase {
        public readonly ItemDef ItemDef = new ItemDef();
        public readonly Stat[] Stats;

        protected ItemBase(string token, string name, string pickup, string description, string lore, params Stat[] stats)
            : base(token, name, pickup, description, lore, stats.SelectMany(stat => new object[] { stat.Base, stat.PerStack }).ToArray()) {
            Stats = stats;
            ItemDef.nameToken = token + "_NAME";
            ItemDef.descriptionToken = token + "_DESCRIPTION";
        }
    }

    /// <summary>A buff: its BuffDef, named with its English name, and the token of that name.</summary>
    public abstract class BuffBase {
        public readonly BuffDef BuffDef = new BuffDef();
        public readonly string NameToken;

        protected BuffBase(string nameToken, string name) {
            NameToken = nameToken;
            BuffDef.name = name;
        }
    }
}

namespace ROTA2.Items {
    public sealed class AssaultCuirass : ItemBase {
        public AssaultCuirass() : base("ITEM_ASSAULT_CUIRASS", "Assault Cuirass",
            "Your allies attack faster and have additional armor.",
            "Increase <style=cIsDamage>attack speed</style> by <style=cIsDamage>{0}%</style> <style=cStack>(+{1}% per stack)</style> and <style=cIsDamage>armor</style> by <style=cIsDamage>{2}</style> <style=cStack>(+{3} per stack)</style> for <style=cIsHealing>all allies</style>.",
            "Forged in the depths of the nether reaches, this hellish mail provides an army with increased armor and attack speed.",
            new Stat("Attack Speed: ", 20, 10, "%"), new Stat("Armor: ", 10, 5, "")) { }
    }

    public sealed class BladesOfAttack : ItemBase {
        public BladesOfAttack() : base("ITEM_BLADES_OF_ATTACK", "Blades of Attack", "Increases damage.",
            "Increases <style=cIsDamage>damage</style> by <style=cIsDamage>{0}%</style> <style=cStack>(+{1}% per stack)</style>.",
            "The damage of these small, concealable blades should not be underestimated.",
            new Stat("Damage: ", 15, 15, "%")) { }
    }
}

namespace ROTA2.Equipment {
    public sealed class BlackKingBar : ContentBase {
        public BlackKingBar() : base("EQUIPMENT_BLACK_KING_BAR", "Black King Bar",
            "Become immune to negative effects and increase magic resistance for a short time.",
            "Become <style=cIsUtility>immune</style> to all negative effects and increase <style=cIsUtility>magic resistance</style> by <style=cIsUtility>{0}%</style> for <style=cIsUtility>{1} seconds</style>.",
            "A powerful staff imbued with the strength of giants.", 50, 6) { }
    }
}

namespace ROTA2.Buffs {
    public sealed class AssaultCuirassBuff : BuffBase {
        public AssaultCuirassBuff() : base("BUFF_ASSAULT_CUIRASS_BUFF_NAME", "Assault Aura") { }
    }

    public sealed class BlackKingBarBuff : BuffBase {
        public BlackKingBarBuff() : base("BUFF_BLACK_KING_BAR_BUFF_NAME", "Avatar") { }
    }
}

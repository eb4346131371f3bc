// Stand-in for the game's own types in namespace RoR2 (the game is not to be had here): languages
// and their strings, the load event, item and buff definitions, and the buff icon with its tooltip.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RoR2 {
    public class Language {
        readonly Dictionary<string, string> strings = new Dictionary<string, string>(StringComparer.Ordinal);

        public Language(string name) {
            this.name = name;
        }

        public readonly string name;

        public static Language english { get; } = new Language("en");

        /// <summary>The language the player chose; the host sets it.</summary>
        public static Language currentLanguage { get; set; } = english;

        public void SetStringByToken(string token, string localizedString) => strings[token] = localizedString;

        /// <summary>This language's string, else English's, else the token itself; every hook added to
        /// On.RoR2.Language.GetLocalizedStringByToken runs around it.</summary>
        public string GetLocalizedStringByToken(string token) =>
            On.RoR2.Language.GetLocalizedStringByTokenHooks.Wrap((self, key) =>
                self.strings.TryGetValue(key, out string text) || english.strings.TryGetValue(key, out text) ? text : key,
                (hook, orig) => (self, key) => hook(orig, self, key))(this, token);
    }

    public static class RoR2Application {
        /// <summary>The host raises it when the game has finished loading.</summary>
        public static Action onLoad;
    }

    public class ItemDef : ScriptableObject {
        public string nameToken;
        public string descriptionToken;
    }

    public class BuffDef : ScriptableObject { }
}

namespace RoR2.UI {
    public class BuffIcon : MonoBehaviour {
        public BuffDef buffDef;

        /// <summary>The game draws the icon here; the stand-in draws nothing, so only the hooks run.</summary>
        public void UpdateIcon() =>
            On.RoR2.UI.BuffIcon.UpdateIconHooks.Wrap(self => { }, (hook, orig) => self => hook(orig, self))(this);
    }

    public class TooltipProvider : MonoBehaviour {
        public string overrideTitleText;
    }
}

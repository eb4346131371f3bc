// Stand-in for MMHOOK's generated On.* hook events (not served here): each call of a hooked method
// runs through every added hook, the last added outermost, each calling orig for the next; -=
// removes one added copy.
using System;
using System.Collections.Generic;

namespace On {
    sealed class Hooks<THook, TOrig> where THook : Delegate {
        readonly List<THook> added = new List<THook>();

        public void Add(THook hook) => added.Add(hook);

        public void Remove(THook hook) {
            int index = added.LastIndexOf(hook);
            if (index >= 0) added.RemoveAt(index);
        }

        /// <summary>Wraps the original method in every hook, the first added innermost.</summary>
        public TOrig Wrap(TOrig original, Func<THook, TOrig, TOrig> bind) {
            foreach (THook hook in added.ToArray()) original = bind(hook, original);
            return original;
        }
    }
}

namespace On.RoR2 {
    public static class Language {
        public delegate string orig_GetLocalizedStringByToken(global::RoR2.Language self, string token);
        public delegate string hook_GetLocalizedStringByToken(orig_GetLocalizedStringByToken orig, global::RoR2.Language self, string token);

        internal static readonly Hooks<hook_GetLocalizedStringByToken, orig_GetLocalizedStringByToken> GetLocalizedStringByTokenHooks =
            new Hooks<hook_GetLocalizedStringByToken, orig_GetLocalizedStringByToken>();

        public static event hook_GetLocalizedStringByToken GetLocalizedStringByToken {
            add => GetLocalizedStringByTokenHooks.Add(value);
            remove => GetLocalizedStringByTokenHooks.Remove(value);
        }
    }
}

namespace On.RoR2.UI {
    public static class BuffIcon {
        public delegate void orig_UpdateIcon(global::RoR2.UI.BuffIcon self);
        public delegate void hook_UpdateIcon(orig_UpdateIcon orig, global::RoR2.UI.BuffIcon self);

        internal static readonly Hooks<hook_UpdateIcon, orig_UpdateIcon> UpdateIconHooks = new Hooks<hook_UpdateIcon, orig_UpdateIcon>();

        public static event hook_UpdateIcon UpdateIcon {
            add => UpdateIconHooks.Add(value);
            remove => UpdateIconHooks.Remove(value);
        }
    }
}

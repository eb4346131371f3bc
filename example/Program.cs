// The start: does the host's part, BepInEx's and the game's, and no more. Usage: [language], zh-CN
// when none is given. Config files go to BepInEx/config under the working folder.
using System;
using System.Linq;
using BepInEx.Bootstrap;
using RoR2;
using RoR2.UI;
using UnityEngine;

// The chain loader loads dependencies first.
Chainloader.LoadPlugin(typeof(ROTA2.Plugin));
Chainloader.LoadPlugin(typeof(LookingGlass.LookingGlassPlugin));
Chainloader.LoadPlugin(typeof(ProfileOneChinese.ChineseProfilePlugin));
Chainloader.LoadPlugin(typeof(Rota2Zh.Plugin));

string language = args.Length > 0 ? args[0] : "zh-CN";
Language.currentLanguage = language == Language.english.name ? Language.english : new Language(language);
RoR2Application.onLoad?.Invoke();

foreach (ROTA2.ContentBase content in ROTA2.Plugin.Items.Concat(ROTA2.Plugin.Equipment)) {
    Console.WriteLine();
    foreach (string token in content.Texts.Keys)
        Console.WriteLine(token + ": " + Language.currentLanguage.GetLocalizedStringByToken(token));
    if (content is ROTA2.ItemBase item)
        Console.WriteLine("LookingGlass tooltip (3 stacks):\n" + LookingGlass.ItemStatsNameSpace.ItemStats.GetItemDescription(item.ItemDef, 3));
}
Console.WriteLine();
foreach (ROTA2.BuffBase buff in ROTA2.Plugin.Buffs) {
    BuffIcon icon = new GameObject().AddComponent<BuffIcon>();
    TooltipProvider tooltip = icon.gameObject.AddComponent<TooltipProvider>();
    icon.buffDef = buff.BuffDef;
    icon.UpdateIcon();
    Console.WriteLine(buff.NameToken + ": " + Language.currentLanguage.GetLocalizedStringByToken(buff.NameToken) +
        "; buff icon title: " + tooltip.overrideTitleText);
}

// Unity destroys every object on quit.
UnityEngine.Object.Destroy(Chainloader.ManagerObject);

using System;
using System.IO;
using BepInEx;
using BepInEx.Bootstrap;
using RoR2;

// Plug-ins, patches, hooks and the current language are process-wide.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Rota2Zh.Tests {
    /// <summary>Plays the host for one test: a fresh working folder (optionally with the plug-in's
    /// config file), zh-CN as the current language, the given plug-ins loaded in order and their log
    /// captured. Dispose destroys them all.</summary>
    sealed class Host : IDisposable {
        internal const string CuirassDescription = "<style=cIsHealing>所有队友</style>的<style=cIsDamage>攻击速度</style>提高 " +
            "<style=cIsDamage>20%</style><style=cStack>（每层+10%）</style>，<style=cIsDamage>护甲</style>提高 " +
            "<style=cIsDamage>10</style><style=cStack>（每层+5）</style>。";

        readonly TextWriter console = Console.Out;
        readonly StringWriter log = new StringWriter();
        readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public Host(string config, params Type[] plugins) {
            Directory.SetCurrentDirectory(folder);
            if (config != null) {
                Directory.CreateDirectory("BepInEx/config");
                File.WriteAllText("BepInEx/config/" + Plugin.Guid + ".cfg", config);
            }
            Console.SetOut(log);
            Language.currentLanguage = new Language("zh-CN");
            foreach (Type plugin in plugins) Chainloader.LoadPlugin(plugin);
        }

        public Host(params Type[] plugins) : this(null, plugins) { }

        public string Log => log.ToString();

        public static string Text(string token) => Language.currentLanguage.GetLocalizedStringByToken(token);

        public void Dispose() {
            foreach (PluginInfo info in Chainloader.PluginInfos.Values) UnityEngine.Object.Destroy(info.Instance);
            Chainloader.PluginInfos.Clear();
            Language.currentLanguage = Language.english;
            Console.SetOut(console);
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(folder, true);
        }
    }
}

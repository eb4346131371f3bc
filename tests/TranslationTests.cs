/*
 * Tests the Translation helpers directly, with no Host or plug-ins loaded.
 */
using Xunit;

namespace Rota2Zh.Tests {
    public class TranslationTests {
        [Theory]
        [InlineData("ITEM_SYRINGE_NAME", "Assault Cuirass")]
        [InlineData("ITEM_ASSAULT_CUIRASS_NAME", "Assault Cuirass II")]
        [InlineData("ITEM_BLADES_OF_ATTACK_DESCRIPTION",
            "Increases <style=cIsDamage>damage</style> by <style=cIsUtility>15%</style> <style=cStack>(+15% per stack)</style>.")]
        [InlineData("ITEM_BLADES_OF_ATTACK_DESCRIPTION",
            "Increases <style=cIsDamage>damage</style> by <style=cIsDamage>much%</style> <style=cStack>(+15% per stack)</style>.")]
        public void MismatchedTextStaysEnglish(string token, string english) {
            // Each case differs from the source text known for its token: an unknown token, a
            // changed name, another style class or a word where a number stands. Each must fail
            // and pass the English through unchanged.
            Assert.False(Translation.TryTranslate(token, english, out string chinese));
            Assert.Equal(english, chinese);
        }

        [Fact]
        public void LongerLabelsAreReplacedFirst() {
            // "Crit Damage: " contains "Damage: ". Replacing the shorter label first would give
            // "Crit 伤害：" instead of 暴击伤害.
            Assert.Equal("暴击伤害： 5%\n伤害： 30%", Translation.TranslateLabels("Crit Damage: 5%\nDamage: 30%"));
        }
    }
}

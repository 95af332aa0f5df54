/*
 * Checks two pure rules with table cases: the mercenary level-to-skill-step lookup and the short
 * number format used on screen.
 */
using com.alrivex.battlecat.data;
using RenleZa;
using Xunit;

namespace BattleCat.Tests
{
    // Rules the jobs rest on, through the first commit's own code.
    public class RulesTests
    {
        [Theory]
        [InlineData(9, -1)]
        [InlineData(10, 0)]
        [InlineData(150, 3)]
        [InlineData(799, 6)]
        [InlineData(5000, 7)]
        public void MercenarySkillStepFollowsTheLevelTable(int level, int index)
        {
            // Levels below 10 give -1, and 5000 still gives 7, so the last step covers every
            // higher level.
            Assert.Equal(index, DataDefine.getMercenaryIndexFromLevel(level));
            // For a found step, its starting level must not exceed the level, so the two lookups
            // agree with each other.
            if (index >= 0)
                Assert.True(DataDefine.getMercenaryLevelFromIndex(index) <= level);
        }

        [Theory]
        [InlineData(12.3, "13")]
        [InlineData(1234567, "1.23M")]
        public void NumbersAreShortenedForTheScreen(double value, string shown)
        {
            // The static call and the extension must agree; 12.3 showing as "13" means fractions
            // are rounded up, not to the nearest.
            Assert.Equal(shown, NumericalFormatter.Format(value));
            Assert.Equal(shown, value.Format());
        }
    }
}

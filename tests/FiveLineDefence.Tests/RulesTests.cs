/*
 * Checks the contents of Monsters.txt, Waves.txt and Level1.txt and the small rules of Wave,
 * MonsterButtonAnimation and SpriteAnimation. The tests that only read data or fill a Wave run on
 * the test's own thread; those that load textures go through GameFixture.Run onto the game's
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.Xna.Framework;
using Xunit;

namespace FiveLineDefence.Tests
{
    using FiveLineDefence.Graphics;
    using FiveLineDefence.Level;
    using FiveLineDefence.Resources;

    /// <summary>
    /// The shipped data and the rules that the game's jobs rest on.
    /// </summary>
    [Collection("Game")]
    public class RulesTests
    {
        private readonly GameFixture _Fixture;

        public RulesTests(GameFixture fixture)
        {
            _Fixture = fixture;
        }

        [Fact]
        public void DataFileReadsTheShippedMonstersAndWaves()
        {
            // Each of monsters 1 to 10 has a line of ten numbers.
            for (int monster = 1; monster <= 10; monster++)
            {
                Assert.Equal(10, DataFile.GetMonsterInfos(monster).Length);
            }
            // Fractions are read alike whatever the machine's culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German writes a comma for the decimal point, so reading "1.2" by the current culture
            // would go wrong, and GetMonsterInfos reads with the invariant culture instead; index
            // 3 is the button ratio.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.2f, DataFile.GetMonsterInfos(2)[3]);
            }
            finally
            {
                // Restored in finally, so a failure leaves the thread's culture as it was for the
                // tests after it.
                CultureInfo.CurrentCulture = culture;
            }

            List<Wave> waves = DataFile.GetWaveFile("Waves.txt");
            // At most five waves, one a wave button; GameTests reads waves[4].
            Assert.InRange(waves.Count, 1, 5);
            Assert.Equal(new[] { 1, 1 }, waves[0]._Monsters);
            // A wave's points are the sum of its monsters' costs, index 9 of their lines.
            Assert.Equal(2 * (int)DataFile.GetMonsterInfos(1)[9], waves[0].Points);
            Assert.All(waves, wave => Assert.All(wave._Monsters, monster => Assert.InRange(monster, 1, 10)));
            Assert.Equal(new[] { 2 }, DataFile.GetWaveFile("Level1.txt")[1]._Monsters);
        }

        [Fact]
        public void MonsterButtonTakesMonstersOneToTenAndTurnsRedWhileSelected()
        {
            _Fixture.Run(() =>
            {
                // Monster indices outside 1 to 10 throw.
                Assert.Throws<InvalidOperationException>(() => new MonsterButtonAnimation(0, 0, 0));
                Assert.Throws<InvalidOperationException>(() => new MonsterButtonAnimation(11, 0, 0));

                var button = new MonsterButtonAnimation(10, 0, 0);
                button.Select();
                Assert.True(button.StatChange);
                Assert.Equal(Color.Red, button.Color);
                button.Unselect();
                Assert.Equal(Color.White, button.Color);
            });
        }

        [Fact]
        public void WaveAddTakesOnlyItsPositions()
        {
            var wave = new Wave(2);
            // Only positions 0 to Length − 1 are taken; -1 and 2 throw with this message.
            Assert.Equal("No such Position", Assert.Throws<IndexOutOfRangeException>(() => wave.Add(-1, 1, 5)).Message);
            Assert.Equal("No such Position", Assert.Throws<IndexOutOfRangeException>(() => wave.Add(2, 1, 5)).Message);
            wave.Add(1, 3, 8);
            // A position never filled keeps monster 0, and Points counts only the cost added.
            Assert.Equal(new[] { 0, 3 }, wave._Monsters);
            Assert.Equal(8, wave.Points);
        }

        [Fact]
        public void SpriteAnimationStepsThroughItsFramesAndWraps()
        {
            _Fixture.Run(() =>
            {
                // 4 rows of 5 frames at 20 frames a second: 0.375 s is frame 7, column 2 of row 1.
                var animation = new SpriteAnimation(ResourceLoader.GetTexture("Monster01/Idle"), 4, 5, 100, 100);
                animation.PlaybackTime = 0.375;
                Assert.Equal(2, animation.CurrentOffsetX);
                Assert.Equal(1, animation.CurrentOffsetY);

                // Without Play the time stays at 0.375 s; after Play a 0.7 s step goes to 1.075 s,
                // past the 1 s that 20 frames take at 20 a second, and the test expects 0.
                animation.Update(GameFixture.Step(0.7));
                Assert.Equal(0.375, animation.PlaybackTime);
                animation.Play();
                animation.Update(GameFixture.Step(0.7));
                Assert.Equal(0, animation.PlaybackTime);
            });
        }
    }
}

/*
 * Every test runs its body through GameFixture.Run, so textures load and frames draw on the game's
 * own thread, and a failed assertion is thrown again on the test's thread. A screen is recognised
 * by sampling a pixel at a known point and comparing it with the one colour of a placeholder
 * texture. Only the first test reads the game's own LevelManager after its single frame; the
 * others build a LevelManager or Level of their own with Random(1).
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Xunit;

namespace FiveLineDefence.Tests
{
    // Inside the namespace, so that Level names the class and not the namespace FiveLineDefence.Level.
    using FiveLineDefence.Level;
    using FiveLineDefence.Resources;

    /// <summary>
    /// The game's jobs, through the classes as the game joins them. Clicks cannot be given to
    /// MonoGame from a test, so the tests call what the clicks call.
    /// </summary>
    [Collection("Game")]
    public class GameTests
    {
        /// <summary>
        /// The pixel sampled to recognise the Start screen by its Start button.
        /// </summary>
        private static readonly Point StartButton = new Point(960, 800);
        /// <summary>
        /// The centre of the 1920×1080 frame, sampled for the end-of-level overlay.
        /// </summary>
        private static readonly Point Overlay = new Point(960, 540);

        private readonly GameFixture _Fixture;

        public GameTests(GameFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>
        /// A level 1 built on the given player waves and started with the waves of Level1.txt, so
        /// points and wave buying can be tested without going through LevelManager.
        /// </summary>
        private static Level RunningLevel(List<Wave> waves)
        {
            var level = new Level(1, new Random(1), waves);
            level.StartWaves(DataFile.GetWaveFile("Level1.txt"));
            return level;
        }

        [Fact]
        public void GameStartsOnTheStartScreen()
        {
            _Fixture.Run(() =>
            {
                LevelManager levelManager = _Fixture.Game.LevelManager;
                Assert.False(levelManager.Running);
                Assert.Equal(GameFixture.Colour("MainScreen/Start"), _Fixture.Pixels(levelManager.Draw, StartButton)[0]);
            });
        }

        [Fact]
        public void StartLevelRunsWithThePlayersWaves()
        {
            _Fixture.Run(() =>
            {
                var levelManager = new LevelManager(new Random(1));
                levelManager.StartLevel();
                levelManager.Update(GameFixture.Step(0.1));
                Assert.True(levelManager.Running);

                // The first icon on each wave button shows the first monster of that line of Waves.txt.
                List<Wave> waves = DataFile.GetWaveFile("Waves.txt");
                // One sample point a wave button, 350 px apart: wave 0 at x 155, wave 4 at x 1555,
                // all at y 985.
                Point[] icons = waves.Select((wave, i) => new Point(155 + i * 350, 985)).ToArray();
                Color[] pixels = _Fixture.Pixels(levelManager.Draw, icons);
                for (int i = 0; i < waves.Count; i++)
                {
                    // The texture name is "Monster/" and the index, so monster 1 gives
                    // "Monster/1".
                    Assert.Equal(GameFixture.Colour("Monster/" + waves[i]._Monsters[0]), pixels[i]);
                }
            });
        }

        [Fact]
        public void BuyingAWaveTakesItsCostAndCoolsTheButtonDown()
        {
            _Fixture.Run(() =>
            {
                List<Wave> waves = DataFile.GetWaveFile("Waves.txt");
                Level level = RunningLevel(waves);
                // Corners of the first and the last button, under no icon.
                var corners = new[] { new Point(105, 1030), new Point(1505, 1030) };
                Color[] before = _Fixture.Pixels(level.Draw, corners);

                // The level starts with 20 points, and buying wave 0 takes away that wave's cost.
                level.AddWave(0, 0, 1);
                // Wave 0 is two of monster 1, so left is 20 minus twice monster 1's cost.
                int left = 20 - waves[0].Points;
                Assert.Equal(left, level.Points);

                // The last wave costs more than is left: nothing changes.
                Assert.True(waves[4].Points > left);
                level.AddWave(0, 4, 1);
                Assert.Equal(left, level.Points);

                Color[] after = _Fixture.Pixels(level.Draw, corners);
                // The first button's corner changes colour once it is bought, and the refused last
                // button's corner stays as it was.
                Assert.NotEqual(before[0], after[0]);
                Assert.Equal(before[1], after[1]);
            });
        }

        [Fact]
        public void RunningLevelGainsFivePointsEveryTwoSeconds()
        {
            _Fixture.Run(() =>
            {
                Level level = RunningLevel(DataFile.GetWaveFile("Waves.txt"));
                // Nine steps of 0.25 s reach 2.25 s with the points still at 20; the tenth step,
                // at 2.5 s, adds 5.
                for (int i = 0; i < 9; i++)
                {
                    level.Update(GameFixture.Step(0.25));
                }
                Assert.Equal(20, level.Points);
                level.Update(GameFixture.Step(0.25));
                Assert.Equal(25, level.Points);
            });
        }

        [Fact]
        public void MonstersMeetFightDieAndHitTheTower()
        {
            _Fixture.Run(() =>
            {
                // Monster 10 of Monsters.txt outlasts monster 1 and goes on to the enemy's tower.
                var lane = new Lane(0);
                var player = new Wave(1);
                player.Add(0, 10, 20);
                var enemy = new Wave(1);
                enemy.Add(0, 1, 5);
                lane.AddWave(player, 1);
                lane.AddWave(enemy, 2);

                // Up to 1200 steps of 0.1 s, 120 s of game time, stopping as soon as tower two is
                // below its starting 300.
                for (int i = 0; i < 1200 && lane.TowerTwoHealth == 300; i++)
                {
                    lane.Update(GameFixture.Step(0.1));
                }
                Assert.True(lane.TowerTwoHealth < 300);
                Assert.Equal(300, lane.TowerOneHealth);
            });
        }

        [Fact]
        public void LevelLeftAloneEndsInDefeatAndResetGivesTheStartScreen()
        {
            _Fixture.Run(() =>
            {
                var levelManager = new LevelManager(new Random(1));
                levelManager.StartLevel();
                // Up to 20000 steps of 0.1 s, 2000 s of game time, stopping once the level has
                // ended.
                for (int i = 0; i < 20000 && levelManager.Running; i++)
                {
                    levelManager.Update(GameFixture.Step(0.1));
                }
                Assert.False(levelManager.Running);
                // The overlay's centre shows the Defeat texture's colour.
                Assert.Equal(GameFixture.Colour("Game/Defeat"), _Fixture.Pixels(levelManager.Draw, Overlay)[0]);

                levelManager.Reset();
                Assert.Equal(GameFixture.Colour("MainScreen/Start"), _Fixture.Pixels(levelManager.Draw, StartButton)[0]);
            });
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FiveLineDefence.Graphics;
using FiveLineDefence.Resources;
using FiveLineDefence.UIElements;

using System;
using System.Collections.Generic;

namespace FiveLineDefence.Level
{
    /// <summary>
    /// Manages the current level the Player has selected to play.
    /// </summary>
    class LevelManager
    {
        /// <summary>
        /// Mirrors the current Level, which Reset replaces.
        /// </summary>
        public bool Running => _Level.Running;

        private Random _Random;

        private Texture2D _Background;

        private int _CurrentLevel;

        private Level _Level;
        private FpsCounter _Fps;

        private Button _Start;

        private List<Wave> _Waves;

        private Sprite _Over;

        /// <summary>
        /// Intializes the things displayed in this section. Reads in the <see cref="Wave"/>'s the player has to choose from. Uses information abaout the <paramref name="currentLevel"/> to decide which level should be played.
        /// </summary>
        /// <param name="rnd"></param>
        /// <param name ="currentLevel"></param>
        public LevelManager(Random rnd, int currentLevel = 1)
        {
            _Random = rnd;
            _CurrentLevel = currentLevel;
            _Background = ResourceLoader.GetTexture("Backgrounds/game_background_5");
            _Waves = DataFile.GetWaveFile("Waves.txt");

            _Fps = new FpsCounter();

            _Level = new Level(_CurrentLevel, _Random, _Waves);

            _Start = new Button("MainScreen/Start", 490, 700, 0, true, 1f);

            // 600×300 at (660, 390) centres the overlay on a 1920×1080 screen: 660 + 300 = 960 and
            // 390 + 150 = 540.
            _Over = new Sprite(660, 390, 600, 300, ResourceLoader.GetTexture("Game/Victory"));
        }

        /// <summary>
        /// Resets the game.
        /// </summary>
        public void Reset()
        {
            _Waves = DataFile.GetWaveFile("Waves.txt");
            // A fresh Level has Status 0 and Running false, so the start button shows again.
            _Level = new Level(_CurrentLevel, _Random, _Waves);
        }

        /// <summary>
        /// Starts the game: Reads in AI waves.
        /// </summary>
        public void StartLevel()
        {
            _Waves = DataFile.GetWaveFile("Waves.txt");
            // Enemy waves always come from Level1.txt; _CurrentLevel reaches Level only as its
            // difficulty.
            var enemyWaves = DataFile.GetWaveFile("Level1.txt");

            _Level.StartWaves(enemyWaves);
        }

        /// <summary>
        /// When the player is in the game: If it's running the level will do every action. After its finished or when the game is on the main starting screen: Checks input.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            if (_Level.Running)
            {
                _Level.Update(gameTime);
            }
            else
            {
                // The start button is only checked before a result exists. After victory or
                // defeat, only Reset brings it back.
                if (!_Level.Running && _Level.Status != 1 && _Level.Status != 2 && _Start.Update(gameTime))
                {
                    StartLevel();
                }
            }
            _Fps.Update(gameTime);
        }

        /// <summary>
        /// Draws the Background as well as different things for each state (main menu, running, ending)
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_Background, new Rectangle(0, 0, 1920, 1080), Color.White);
            // A finished level is still drawn, frozen under the overlay, because Update no longer
            // runs it.
            if (_Level.Status == 1)
            {
                _Level.Draw(spriteBatch);
                _Over.Texture = ResourceLoader.GetTexture("Game/Victory");
                _Over.Draw(spriteBatch);
            }
            else if(_Level.Status == 2)
            {
                _Level.Draw(spriteBatch);
                _Over.Texture = ResourceLoader.GetTexture("Game/Defeat");
                _Over.Draw(spriteBatch);
            }
            else if (!_Level.Running)
            {
                _Start.Draw(spriteBatch);
            }
            else
            {
                _Level.Draw(spriteBatch);
                // Totals are shown against a fixed 1500, which is five lanes × 300.
                spriteBatch.DrawString(ResourceLoader.GetFont("Arial14"), _Level.TowerOneHealth.ToString() + "/ 1500", new Vector2(10, 180), Color.White);
                spriteBatch.DrawString(ResourceLoader.GetFont("Arial14"), _Level.TowerTwoHealth.ToString() + "/ 1500", new Vector2(1810, 180), Color.White);
            }
            _Fps.DrawFps(spriteBatch, ResourceLoader.GetFont("Arial14"), new Vector2(1850, 10));
        }
    }
}

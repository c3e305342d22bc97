/*
 * Runs one match. The player buys waves with up to five buttons and places them on one of five
 * lanes, the enemy gets a random wave on a random lane about every six seconds, and points grow
 * over time. The constructor builds buttons, costs, lane rectangles and Lane objects from the
 * player's waves. StartWaves must then supply the enemy waves and set Running, because Update does
 * nothing until Running is true and reads _EnemyWaves once it is. Each Update sums tower health
 * over all lanes, and Status becomes 1 or 2 once one side's total reaches zero.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using FiveLineDefence.Graphics;
using FiveLineDefence.Resources;
using FiveLineDefence.UIElements;
using FiveLineDefence.MyGame;

namespace FiveLineDefence.Level
{
    /// <summary>
    /// Management instance for a running level.
    /// </summary>
    class Level
    {
        /// <summary>
        /// The Points the player currently has.
        /// </summary>
        public int Points { get; set; }
        /// <summary>
        /// Gates Update and most of Draw. It becomes true in StartWaves and false once Status is
        /// decided.
        /// </summary>
        public bool Running { get; set; }

        /// <summary>
        /// Seconds a button stays disabled after its wave is bought. Update needs the cooldown to
        /// be strictly greater than this, while Draw treats exactly this value as ready.
        /// </summary>
        private const int BUTTON_CD = 8;

        /// <summary>
        /// Debounce for lane clicks: a click is taken only while this is 0. It grows only in loop
        /// passes for lanes the mouse is not over, and resets once it passes 0.3.
        /// </summary>
        protected double _LanePause;

        /// <summary>
        /// Seconds since points were last granted; 5 points are added each time it exceeds 2.
        /// </summary>
        private float PointsTimer;

        private int _Difficulty;
        private Random _Random;

        /// <summary>
        /// Indexed in parallel with _Waves, _MonsterButtonCost, _MonsterButtonCooldown and
        /// _ButtonSprites. These arrays hold five entries, so more than five player waves make the
        /// constructor throw.
        /// </summary>
        SelectedButton[] _MonsterButton;
        private int[] _MonsterButtonCost;
        private float[] _MonsterButtonCooldown;

        private List<Wave> _Waves;
        private List<List<Sprite>> _ButtonSprites;

        /// <summary>
        /// Screen areas used both to hit-test the mouse and to draw the lane highlight; index i
        /// matches _Lane[i].
        /// </summary>
        private Rectangle[] _Lanes;
        /// <summary>
        /// One-pixel textures that are recoloured each frame with SetData and drawn stretched over
        /// each lane.
        /// </summary>
        private Texture2D[] _LaneTexture;
        private bool _AnySelected;

        public double Timer { get; private set; }
        public int Status { get; private set; }

        /// <summary>
        /// Each Lane starts both towers at 300, so the five lanes sum to the 1500 below.
        /// </summary>
        protected Lane[] _Lane;

        /// <summary>
        /// Overwritten every Update by CountHealth with the sum over all lanes.
        /// </summary>
        public int TowerOneHealth = 1500;
        public int TowerTwoHealth = 1500;

        /// <summary>
        /// Creates objects that created in this instance.
        /// </summary>
        /// <param name="difficulty"></param>
        /// <param name="rnd"></param>
        /// <param name="waves"></param>
        public Level(int difficulty, Random rnd, List<Wave> waves)
        {
            Points = 20;
            Status = 0;
            _Difficulty = difficulty;
            _Random = rnd;
            Running = false;
            _Waves = waves;
            Timer = 0;
            _ButtonSprites = new List<List<Sprite>>();
            _MonsterButton = new SelectedButton[5];
            _MonsterButtonCost = new int[5];
            // Button i sits at x = 100 + i * 350, so five buttons span x 100 to 1500.
            for (int i = 0; i < _Waves.Count; i++)
            {
                _MonsterButton[i] = new SelectedButton("SelectScreen/Button1", 100 + i * 350, 950, 0.35f);
                List<Sprite> _sprites = new List<Sprite>();
                for (int j = 0; j < _Waves[i].Length; j++)
                {
                    // The wave's cost is the sum of entry 9 of each monster's info array.
                    _MonsterButtonCost[i] += (int)DataFile.GetMonsterInfos(_Waves[i]._Monsters[j])[9];
                    // Icons are spread over 250 pixels using integer division. For example, a wave
                    // of 8 gives a step of 250 / 8 = 31, so the icons for button 0 sit at 120,
                    // 151, 182 and so on.
                    _sprites.Add(new Sprite(120 + i * 350 + 250 / _Waves[i].Length * j, 950, 70, 70, ResourceLoader.GetTexture("Monster/" + _Waves[i]._Monsters[j])));
                }
                _ButtonSprites.Add(_sprites);
            }

            // Starting at BUTTON_CD makes every button usable once the first Update pushes the
            // value past it.
            _MonsterButtonCooldown = new float[5];
            for (int i = 0; i < _MonsterButtonCooldown.Length; i++)
            {
                _MonsterButtonCooldown[i] = BUTTON_CD;
            }

            _Lanes = new Rectangle[5];
            for (int i = 0; i < _Lanes.Length; i++)
            {
                // Lanes are 125 high on a 130 step, leaving 5-pixel gaps. For example, lane 4
                // spans y 750 to 875.
                _Lanes[i] = new Rectangle(100, 230 + i * 130, 1720, 125);
            }

            _LaneTexture = new Texture2D[5];
            for (int i = 0; i < _LaneTexture.Length; i++)
            {
                // Needs the graphics device to exist before a Level is built.
                _LaneTexture[i] = new Texture2D(MyGame.FiveLineDefence.GDevice, 1, 1);
            }

            _Lane = new Lane[5];
            for (int i = 0; i < _Lane.Length; i++)
            {
                _Lane[i] = new Lane(i);
            }
            // Starting at 6 means the first enemy wave is added as soon as elapsed time pushes the
            // timer past 6.
            WaveTimer = 6f;

            PointsTimer = 0;
        }

        /// <summary>
        /// Calculates both teams total health.
        /// </summary>
        private void CountHealth()
        {
            int current1 = 0;
            int current2 = 0;

            // Only the totals matter, so one lane's tower reaching zero does not end the match by
            // itself.
            foreach(Lane _lane in _Lane)
            {
                current1 += _lane.TowerOneHealth;
                current2 += _lane.TowerTwoHealth;
            }

            TowerOneHealth = current1;
            TowerTwoHealth = current2;
        }

        /// <summary>
        /// Sets the waves for the enemy AI and starts the level.
        /// </summary>
        /// <param name="waves"></param>
        public void StartWaves(List<Wave> waves)
        {
            // This list must hold at least one wave, since Update picks an index with
            // _Random.Next(_EnemyWaves.Count).
            _EnemyWaves = waves;
            Running = true;
        }

        /// <summary>
        /// Adds up <see cref="Wave"/>'s to the lanes.
        /// </summary>
        /// <param name="laneIndex">The lane the <see cref="Wave"/> should be added to.</param>
        /// <param name="buttonIndex">For the player: The index of the button/monster wave that he wants to the an AI: current wave that should be added only to be played in the future.</param>
        /// <param name="team"></param>
        public void AddWave(int laneIndex, int buttonIndex, int team)
        {
            // Player waves cost points and restart the button's cooldown. If points are short,
            // nothing happens: for example, a cost of 30 with 35 points leaves 5, but with 25
            // points the wave is not added.
            if(team == 1)
            {
                if (Points >= _MonsterButtonCost[buttonIndex])
                {
                    Points -= _MonsterButtonCost[buttonIndex];
                    _Lane[laneIndex].AddWave(_Waves[buttonIndex], team);
                    _MonsterButtonCooldown[buttonIndex] = 0;
                }
            }
            else
            {
                // Enemy waves are free and have no cooldown.
                _Lane[laneIndex].AddWave(_EnemyWaves[buttonIndex], team);
            }
        }

        private float WaveTimer;
        private List<Wave> _EnemyWaves;

        /// <summary>
        /// Update method for the game. Manages the buttons. Manages the input from the player. Manages the AI wave adding. Updates all lanes and counts their health.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            if (Running)
            {
                // A button on cooldown is neither updated nor clickable; its cooldown just
                // accumulates elapsed seconds.
                for(int i = 0; i < _Waves.Count; i++)
                {
                    if(_MonsterButtonCooldown[i] > BUTTON_CD)
                    {
                        if (_MonsterButton[i].Update(gameTime))
                        {
                            // When a button reports true from Update, every other button is
                            // unselected.
                            for (int j = 0; j < _Waves.Count; j++)
                            {
                                if (i != j)
                                    _MonsterButton[j].Unselect();
                            }
                        }
                    }
                    else
                    {
                        _MonsterButtonCooldown[i] += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }
                }

                // Recomputed every frame; Draw also reads it to decide whether to show the lane
                // overlays.
                _AnySelected = false;
                for (int i = 0; i < _Waves.Count; i++)
                {
                    if (_MonsterButton[i].Selected)
                    {
                        _AnySelected = true;
                    }
                }

                if (_AnySelected)
                {
                    for (int i = 0; i < _LaneTexture.Length; i++)
                    {
                        if (_Lanes[i].Contains(Mouse.GetState().Position))
                        {
                            // The hovered lane turns gold; the others are set to gray in the else
                            // branch.
                            _LaneTexture[i].SetData(new[] { Color.Gold });
                            if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                            {
                                if (_LanePause == 0)
                                {
                                    _LanePause += gameTime.ElapsedGameTime.TotalSeconds;
                                    ResourceLoader.GetAudio("Click", "UI/").Play();
                                    // Each selected button's wave goes to lane i and the button is
                                    // unselected, even if AddWave refused it for lack of points.
                                    for (int j = 0; j < _Waves.Count; j++)
                                    {
                                        if (_MonsterButton[j].Selected)
                                        {
                                            AddWave(i, j, 1);
                                            _MonsterButton[j].Unselect();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if(_LanePause > 0)
                            {
                                _LanePause += gameTime.ElapsedGameTime.TotalSeconds;
                                if(_LanePause > 0.3)
                                {
                                    _LanePause = 0;
                                }
                                _LaneTexture[i].SetData(new[] { Color.Gray });
                            }
                            else
                            {
                                _LaneTexture[i].SetData(new[] { Color.Gray });
                            }
                        }
                    }
                }

                foreach (var _lane in _Lane)
                {
                    _lane.Update(gameTime);
                }

                // The player's total is checked first, so if both totals drop to zero in the same
                // frame, Status becomes 2.
                CountHealth();
                if (TowerOneHealth <= 0)
                {
                    Status = 2;
                    Running = false;
                }
                else if (TowerTwoHealth <= 0)
                {
                    Status = 1;
                    Running = false;
                }

                if(WaveTimer > 6)
                {
                    // Next(n) returns a value from 0 to n - 1, giving a random lane 0–4 and a
                    // random enemy wave.
                    AddWave(_Random.Next(_Lane.Length), _Random.Next(_EnemyWaves.Count), 2);
                    WaveTimer = 0;
                }
                WaveTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The timer is checked before it is advanced, so 5 points arrive on the first
                // frame after more than 2 seconds have passed.
                if(PointsTimer > 2)
                {
                    Points += 5;
                    PointsTimer = 0;
                }
                PointsTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        /// <summary>
        /// Basic draw method for buttons, lanes and the current amount of points for the player.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (Running)
            {
                for (int i = 0; i < _Waves.Count; i++)
                {
                    bool draw = true;
                    // A button still cooling down is drawn in its disabled form.
                    if (_MonsterButtonCooldown[i] < BUTTON_CD)
                    {
                        draw = false;
                    }
                    _MonsterButton[i].Draw(spriteBatch, draw);
                }

                foreach (var _sprites in _ButtonSprites)
                {
                    foreach (var _sprite in _sprites)
                    {
                        _sprite.Draw(spriteBatch);
                    }
                }

                for (int i = 0; i < _Waves.Count; i++)
                {
                    // The cost label turns red when the player cannot afford the wave.
                    Color costColor = _MonsterButtonCost[i] <= Points ? Color.White : Color.Red;
                    // The label is drawn 30 pixels right of and 20 pixels above the button
                    // rectangle.
                    spriteBatch.DrawString(ResourceLoader.GetFont("Arial14"), "Cost: " + _MonsterButtonCost[i].ToString(), new Vector2(_MonsterButton[i]._Rectangle.X + 30, _MonsterButton[i]._Rectangle.Y - 20), costColor);
                }
                spriteBatch.DrawString(ResourceLoader.GetFont("Ebrima18"), "POINTS: " + Points, new Vector2(940, 40), Color.White);
            }
            // _AnySelected keeps its last value after Running turns false, so the overlays can
            // still be drawn then.
            if (_AnySelected)
            {
                for (int i = 0; i < _Lanes.Length; i++)
                {
                    // The white tint scaled by 0.2 draws the lane colour at low opacity.
                    spriteBatch.Draw(_LaneTexture[i], _Lanes[i], Color.White * 0.2f);
                }
            }
            // Lanes draw even when not Running, so monsters and towers stay visible after the
            // match ends.
            foreach (var _lane in _Lane)
            {
                _lane.Draw(spriteBatch);
            }
        }
    }
}

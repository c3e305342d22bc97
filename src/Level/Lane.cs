using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FiveLineDefence.Graphics;
using FiveLineDefence.Entities;

using System.Collections.Generic;

namespace FiveLineDefence.Level
{
    /// <summary>
    /// An instance for one lane, holds all Monsters in a lane.
    /// </summary>
    class Lane
    {
        /// <summary>
        /// The position of the lane from 0-4 from the top.
        /// </summary>
        public int LaneIndex { get; private set; }

        /// <summary>
        /// Stores the monsters from the player.
        /// </summary>
        private List<Monster> _TeamOne;
        /// <summary>
        /// Stores the monsters from the AI enemy.
        /// </summary>
        private List<Monster> _TeamTwo;

        /// <summary>
        /// Health for the player.
        /// </summary>
        public int TowerOneHealth { get; set; }
        /// <summary>
        /// Health for the enemy.
        /// </summary>
        public int TowerTwoHealth { get; set; }

        /// <summary>
        /// The tower sprites also serve as tower hitboxes. Monsters shoot at TextureRectangle, so
        /// moving or resizing a tower changes where monsters stop and attack.
        /// </summary>
        private Sprite _TowerOne;
        private Sprite _TowerTwo;

        /// <summary>
        /// List of monsters that died.
        /// </summary>
        private List<Monster> _Dead;
        /// <summary>
        /// List that saves the remaining time the sprite stays on screen after death.
        /// </summary>
        private List<float> _DeadTimer;

        /// <summary>
        /// Variable counts the amount of monster hits. After 5 hits the 'killed' sound effect is played.
        /// </summary>
        private int _HitCount;

        /// <summary>
        /// Initializes every list, the towers and their healts.
        /// </summary>
        /// <param name="laneIndex">Lane the lane is at.</param>
        public Lane(int laneIndex)
        {
            LaneIndex = laneIndex;

            _TeamOne = new List<Monster>();
            _TeamTwo = new List<Monster>();

            // Both towers span y 200 to 900 whatever the lane index, so every lane's monsters
            // reach the same rectangle. Tower one covers x 0 to 100 and tower two covers x 1820 to
            // 1920.
            _TowerOne = new Sprite(0, 200, 100, 700, ResourceLoader.GetTexture("Game/TowerOne"));
            _TowerTwo = new Sprite(1820, 200, 100, 700, ResourceLoader.GetTexture("Game/TowerTwo"));

            _Dead = new List<Monster>();
            _DeadTimer = new List<float>();

            // Each of the five lanes keeps its own tower health. Level sums them, so 5 × 300 =
            // 1500 matches the "/ 1500" shown on screen.
            TowerOneHealth = 300;
            TowerTwoHealth = 300;

            _HitCount = 0;
        }

        /// <summary>
        /// Adds the <see cref="Monster"/> of a <see cref="Wave"/> to the corresponding team.
        /// </summary>
        /// <param name="wave"><see cref="Wave"/> that holds all information about monsters and their order.</param>
        /// <param name="team">Indicates which team does this wave belong to.</param>
        public void AddWave(Wave wave, int team)
        {
            // The offset grows by each spawned monster's hitbox width. Widths 100, 100 and 120
            // give offsets 0, 100 and 200, so the wave enters as a queue.
            float dist = 0;
            // The wave is walked from its last entry, which is added first with offset 0. List
            // order matters because Update treats index i - 1 as the team-mate in front.
            for (int i = wave.Length - 1; i >= 0; i--)
            {
                if (team == 1)
                {
                    _TeamOne.Add(new Monster(wave._Monsters[i], LaneIndex, team, dist));
                    dist += _TeamOne[_TeamOne.Count - 1].Hitbox.Width;
                }
                else
                {
                    _TeamTwo.Add(new Monster(wave._Monsters[i], LaneIndex, team, dist));
                    dist += _TeamTwo[_TeamTwo.Count - 1].Hitbox.Width;
                }
            }
        }

        /// <summary>
        /// Plays the hit effect sound, if many monster are hitting each other the death effect is played.
        /// </summary>
        private void HitSound()
        {
            // The counter cycles every five hits: the first is silent, the second to fourth play
            // Hit, and the fifth plays Grunt and resets the count.
            _HitCount++;
            if(_HitCount > 4)
            {
                ResourceLoader.GetAudio("Grunt", "Game/").Play();
                _HitCount = 0;
            }
            else if(_HitCount > 1)
            {
                ResourceLoader.GetAudio("Hit", "Game/").Play();
            }
        }

        /// <summary>
        /// Updates every monsters position, state and animation that is in here. Manages the monsters actions when to attack etc.
        /// Manages the towers life.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < _TeamOne.Count; i++)
            {
                var m1 = _TeamOne[i];
                if (m1.Alive)
                {
                    bool hit = false;
                    bool attack = false;
                    bool atTower = false;
                    if (m1.State == MonsterState.Attack)
                    {
                        // The attack timer only advances while the monster is already in Attack
                        // state. The frame a target is first found only switches state, and damage
                        // lands once Timer exceeds AttackSpeed.
                        m1.Timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (m1.Timer > m1.AttackSpeed)
                        {
                            attack = true;
                            m1.Timer = 0;
                        }
                    }

                    // At most one enemy is struck per attack: the first in list order whose hitbox
                    // the shootbox touches.
                    foreach (var m2 in _TeamTwo)
                    {
                        if (m1.Shootbox.Intersects(m2.Hitbox))
                        {
                            m1.State = MonsterState.Attack;
                            if (attack)
                            {
                                m2.TakeDamage(m1.GetDamage());
                                HitSound();
                            }
                            hit = true;
                            break;
                        }
                    }

                    // The tower is only targeted when no enemy monster is in range, so enemies in
                    // the lane must be cleared before the tower takes damage.
                    if (!hit)
                    {
                        if (m1.Shootbox.Intersects(_TowerTwo.TextureRectangle))
                        {
                            hit = true;
                            atTower = true;
                            m1.State = MonsterState.Attack;
                            if (attack)
                            {
                                TowerTwoHealth -= m1.GetDamage();
                                HitSound();
                            }
                        }
                    }

                    // A monster overlapping the team-mate in front idles instead of walking. This
                    // overrides an Attack state set against an enemy monster, but not one set
                    // against the tower.
                    if (i > 0 && !atTower)
                    {
                        var m3 = _TeamOne[i - 1];
                        if (m1.Hitbox.Right > m3.Hitbox.Left)
                        {
                            m1.State = MonsterState.Idle;
                            hit = true;
                        }
                    }

                    if (!hit && m1.Alive)
                    {
                        m1.State = MonsterState.Walk;
                        // Team one walks right at 60 px per second regardless of frame rate, e.g.
                        // 1 px in a 1/60 s frame.
                        m1.PositionX += (float)(60 * gameTime.ElapsedGameTime.TotalSeconds);
                    }
                }
                else
                {
                    // The 0.95 s timer keeps the dead monster updated and drawn for its death
                    // animation.
                    _Dead.Add(m1);
                    _DeadTimer.Add(0.95f);
                    _TeamOne.Remove(m1);
                    i--;
                }
                m1.Update(gameTime);
            }

            for (int i = 0; i < _TeamTwo.Count; i++)
            {
                var m1 = _TeamTwo[i];
                if (m1.Alive)
                {
                    bool hit = false;
                    bool attack = false;
                    bool atTower = false;
                    if (m1.State == MonsterState.Attack)
                    {
                        m1.Timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (m1.Timer > m1.AttackSpeed)
                        {
                            attack = true;
                            m1.Timer = 0;
                        }
                    }

                    foreach (var m2 in _TeamOne)
                    {
                        if (m1.Shootbox.Intersects(m2.Hitbox))
                        {
                            m1.State = MonsterState.Attack;
                            if (attack)
                            {
                                m2.TakeDamage(m1.GetDamage());
                                HitSound();
                            }
                            hit = true;
                            // On team two only, monster index 2 does not stop at the first target.
                            // One attack damages every player monster its shootbox touches.
                            if (m1.MonsterIndex != 2)
                                break;
                        }
                    }

                    if (!hit)
                    {
                        if (m1.Shootbox.Intersects(_TowerOne.TextureRectangle))
                        {
                            hit = true;
                            atTower = true;
                            m1.State = MonsterState.Attack;
                            if (attack)
                            {
                                TowerOneHealth -= m1.GetDamage();
                                HitSound();
                            }

                        }
                    }

                    if (i > 0 && !atTower)
                    {
                        var m3 = _TeamTwo[i - 1];
                        // Team two moves left, so the team-mate in front has the smaller X.
                        // Overlap means this Left is past that Right.
                        if (m1.Hitbox.Left < m3.Hitbox.Right)
                        {
                            m1.State = MonsterState.Idle;
                            hit = true;
                        }
                    }

                    if (!hit && m1.Alive)
                    {
                        m1.State = MonsterState.Walk;
                        // Team two walks left at the same 60 px per second.
                        m1.PositionX -= (float)(60 * gameTime.ElapsedGameTime.TotalSeconds);
                    }
                }
                else
                {
                    _Dead.Add(m1);
                    _DeadTimer.Add(0.95f);
                    _TeamTwo.Remove(m1);
                    i--;
                }
                m1.Update(gameTime);
            }
            // _Dead and _DeadTimer share indices and must always be added to and removed from
            // together. An entry goes once its timer drops below zero.
            for(int i = 0; i < _Dead.Count; i++)
            {
                if(_DeadTimer[i] < 0)
                {
                    _Dead.RemoveAt(i);
                    _DeadTimer.RemoveAt(i);
                    i--;
                }
                else
                {
                    _DeadTimer[i] -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    _Dead[i].Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Draws all monsters and towers.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Draw order: living monsters first, then the towers over them, then dying monsters on
            // top.
            foreach (Monster m1 in _TeamOne)
            {
                m1.Draw(spriteBatch);
            }

            foreach (Monster m2 in _TeamTwo)
            {
                m2.Draw(spriteBatch);
            }
            _TowerOne.Draw(spriteBatch);
            _TowerTwo.Draw(spriteBatch);

            for(int i = 0; i < _Dead.Count; i++)
            {
                _Dead[i].Draw(spriteBatch);
            }
        }
    }
}

/*
 * Abstract base for lane units. It places a unit just off one screen edge according to team and
 * lane, and holds its health, damage and attack speed. Per-frame updating and drawing go to a
 * sprite animation that a subclass must assign before Update or Draw runs.
 */
using FiveLineDefence.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.Entities
{
    internal abstract class Entity
    {
        /// <summary>
        /// Starts with zero size; subclasses set the size once the sprite's dimensions are known.
        /// </summary>
        public Rectangle _Hitbox;
        public Rectangle Hitbox { get => _Hitbox;}
        protected FiveLineDefence.Graphics.MonsterAnimation _Sprite;
        protected Vector2 _Position;

        protected int _Health = 100;
        protected int _Damage = 10;
        protected float _AttkSpeed = 1.0f;

        public Entity(int monsterIndex, int lane, int team, float offset)
        {
            if (team == 1)
            {
                // Team 1 starts left of the screen and other teams right of x = 1920, with offset
                // pushing further out. For example, lane 2 gives y = 215 + 260 = 475.
                _Position = new Vector2(-200 - offset, 215 + lane * 130);
                _Hitbox = new Rectangle(_Position.ToPoint(), default);
            }
            else
            {
                _Position = new Vector2(1920 + offset, 215 + lane * 130);
                _Hitbox = new Rectangle(_Position.ToPoint(), default);
            }
        }
        
        public void SetStats(int health, int damage, float attkSpeed)
        {
            _Health = health;
            _Damage = damage;
            _AttkSpeed = attkSpeed;
        }

        public void Update(GameTime gameTime)
        {
            _Sprite.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            _Sprite.Draw(spriteBatch, _Position, false);
        }
        
        public int GetDamage()
        {
            return _Damage;
        }

        public void TakeDamage(int damage)
        {
            _Health -= damage;
        }
    }
}

/*
 * Builds a concrete unit from the per-index float row returned by DataFile.GetMonsterInfos. That
 * row sizes the sprite, the hitbox and an optional longer shootbox, and supplies the stats. Each
 * Update re-anchors both boxes to the position before advancing the sprite. Team 1 boxes sit at
 * the position, while other teams' boxes are shifted and their sprite is drawn flipped.
 */
using FiveLineDefence.Resources;
using FiveLineDefence.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.Entities
{
    internal class Monster : Entity
    {
        public Rectangle _Shootbox;
        private float[] _Info;

        public bool Alive{ get; private set; }
        public MonsterState State { get => _Sprite.State; set => _Sprite.State = value; }
        public int MonsterIndex { get; private set; }
        public Rectangle Shootbox { get => _Shootbox; }
        public bool Ranged { get; set; }

        public int Team { get; private set; }

        public float PositionX { get => _Position.X; set => _Position.X = value; }

        public float AttackSpeed { get => _AttkSpeed; }

        public float Timer { get; set; }

        public Monster(int monsterIndex, int lane, int team, float offset) : base(monsterIndex, lane, team, offset)
        {
            Alive = true;

            MonsterIndex = monsterIndex;
            _Info = DataFile.GetMonsterInfos(monsterIndex);
            _Sprite = new MonsterAnimation(monsterIndex, (int) (20 / _Info[2]), _Info);

            Team = team;
            // The hitbox is the sprite width minus _Info[4] scaled by 150 / _Info[1]. For example,
            // _Info[4] = 30 and _Info[1] = 300 trim 15 pixels.
            _Hitbox.Size = new Point(_Sprite.Rectangle.Width - (int)(_Info[4] * (150f / _Info[1])), _Sprite.Rectangle.Height);
            _Shootbox = Hitbox;

            Ranged = _Info[5] > 0;
            if (Ranged)
            {
                // A positive _Info[5] uses the same scale and widens the shootbox beyond the
                // hitbox.
                _Shootbox = new Rectangle(Hitbox.X, Hitbox.Y, (int)(Hitbox.Width + _Info[5] * (150f / _Info[1])), Hitbox.Height);
            }

            SetStats((int)_Info[6], (int)_Info[7], _Info[8]);

            Timer = 0;
        }

        /// <summary>
        /// Hides rather than overrides Entity.TakeDamage, so only calls made through a Monster
        /// reference mark death and switch the sprite to Die.
        /// </summary>
        public void TakeDamage(int damage)
        {
            _Health -= damage;
            if (_Health <= 0)
            {
                Alive = false;
                State = MonsterState.Die;
            }

        }

        public void Update(GameTime gameTime)
        {
            if (this.Team == 1)
            {
                _Hitbox.Location = _Position.ToPoint();
                _Shootbox.Location = _Position.ToPoint();
            }
            else
            {

                // Moves the hitbox right by the scaled trim, so the trimmed part is on the left
                // side for these teams.
                this._Hitbox.X = (int)this._Position.X + (int)(_Info[4] * (150f / _Info[1]));
                this._Hitbox.Y = (int)this._Position.Y;

                // Starts the shootbox at the hitbox x minus the scaled range. Its extra width
                // therefore reaches left while its right edge lines up with the hitbox's.
                this._Shootbox.X = (int)this._Position.X + (int)(_Info[4] * (150f / _Info[1]) - _Info[5] * (150f / _Info[1]));
                this._Shootbox.Y = (int)this._Position.Y;
                
            }
            _Sprite.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            _Sprite.Draw(spriteBatch, _Position, Team != 1);
        }

        
    }
}

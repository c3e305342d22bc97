using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.Graphics
{
    /// <summary>
    /// A sprite animation for monsters. Holds the State and one <see cref="SpriteAnimation"/>.
    /// </summary>
    class MonsterAnimation
    {
        public MonsterState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
                // Every assignment reloads the texture for the state, even when the value is
                // unchanged.
                _Sprite.SetTexture(_Texture);
            }
        }

        public Rectangle Rectangle { get; private set; }

        private MonsterState _State;
        private SpriteAnimation _Sprite;

        private int _Row;
        private int _Monster;

        /// <summary>
        /// For example, monster 3 in Walk state gives "Monster03/Walk".
        /// </summary>
        private string _Texture => $"Monster{_Monster:D2}/{State}";

        /// <summary>
        /// Construction of a new animation.
        /// </summary>
        /// <param name="monster">Index of the monster.</param>
        /// <param name="spriteRows">Rows in the sprite image.</param>
        /// <param name="info">Has information about index of the monster, spriteRows, image width, image height, and how many pictures there are in one row and column.</param>
        public MonsterAnimation(int monster, int spriteRows, float[] info)
        {
            _Monster = monster;
            _Row = spriteRows;
            // The ratio of info[0] to info[1] scales the 150 px height. Values 200 and 100 give a
            // 300×150 rectangle.
            float ratio = info[0] / info[1];

            // 20 is split across the rows by integer division, so 4 rows give 5 per row.
            _Sprite = new SpriteAnimation(ResourceLoader.GetTexture($"Monster{_Monster:D2}/Idle"), _Row, 20 / _Row, (int)info[0], (int)info[1], ratio);
            Rectangle = new Rectangle(0, 0, (int)(150 * ratio), 150);

            State = MonsterState.Idle;
            _Sprite.Play();
        }

        public void Update(GameTime gameTime)
        {
            _Sprite.Update(gameTime);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, bool flip)
        {
            _Sprite.Draw(spriteBatch, new Rectangle((int)position.X, (int)position.Y, 150, 150), flip);
            // Only Draw updates Rectangle, so it holds the last drawn position with the size set
            // in the constructor.
            Rectangle = new Rectangle(new Point((int)position.X, (int)position.Y), Rectangle.Size);
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.UIElements
{
    /// <summary>
    /// Counts the frames drawn in each whole second.
    /// </summary>
    class FpsCounter
    {
        private double _Elapsed;
        private int _Frames;
        private int _Fps;

        public void Update(GameTime gameTime)
        {
            _Elapsed += gameTime.ElapsedGameTime.TotalSeconds;
            if (_Elapsed >= 1)
            {
                _Fps = _Frames;
                _Frames = 0;
                _Elapsed -= 1;
            }
        }

        /// <summary>
        /// Counts this frame and draws the frames of the last whole second.
        /// </summary>
        public void DrawFps(SpriteBatch spriteBatch, SpriteFont font, Vector2 position)
        {
            _Frames++;
            spriteBatch.DrawString(font, _Fps.ToString(), position, Color.White);
        }
    }
}

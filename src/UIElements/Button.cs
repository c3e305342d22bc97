using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FiveLineDefence.Graphics;

namespace FiveLineDefence.UIElements
{
    /// <summary>
    /// A clickable texture that grows while the mouse is over it.
    /// </summary>
    class Button
    {
        /// <summary>
        /// Where the button is drawn and clicked.
        /// </summary>
        public Rectangle _Rectangle;

        private Texture2D _Texture;
        /// <summary>
        /// Pixels the button grows on each side while the mouse is over it.
        /// </summary>
        private int _Grow;
        private bool _Sound;
        private bool _Hover;
        /// <summary>
        /// Whether the left mouse button was down on the last update, so a held button is one click.
        /// </summary>
        private bool _Pressed;

        /// <summary>
        /// Construction of the <see cref="Button"/>.
        /// </summary>
        /// <param name="texture">Name of the texture, as ResourceLoader.GetTexture takes it.</param>
        /// <param name="x">Position x on the screen.</param>
        /// <param name="y">Position y on the screen.</param>
        /// <param name="grow">Pixels it grows on each side while the mouse is over it.</param>
        /// <param name="sound">Whether it plays the UI/Hover and UI/Click sounds.</param>
        /// <param name="scale">Scale of the texture's size.</param>
        public Button(string texture, int x, int y, int grow, bool sound, float scale)
        {
            _Texture = ResourceLoader.GetTexture(texture);
            _Rectangle = new Rectangle(x, y, (int)(_Texture.Width * scale), (int)(_Texture.Height * scale));
            _Grow = grow;
            _Sound = sound;
        }

        /// <summary>
        /// Grows or shrinks the button with the mouse over it.
        /// </summary>
        /// <returns>True once for a click inside the button.</returns>
        public virtual bool Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool inside = _Rectangle.Contains(mouse.Position);
            if (inside != _Hover)
            {
                _Hover = inside;
                int grow = inside ? _Grow : -_Grow;
                _Rectangle.Inflate(grow, grow);
                if (inside)
                {
                    PlaySound("Hover");
                }
            }

            bool pressed = mouse.LeftButton == ButtonState.Pressed;
            bool click = inside && pressed && !_Pressed;
            _Pressed = pressed;
            if (click)
            {
                PlaySound("Click");
            }
            return click;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, Color.White);
        }

        protected void Draw(SpriteBatch spriteBatch, Color color)
        {
            spriteBatch.Draw(_Texture, _Rectangle, color);
        }

        private void PlaySound(string name)
        {
            if (_Sound)
            {
                ResourceLoader.GetAudio(name, "UI/").Play();
            }
        }
    }
}

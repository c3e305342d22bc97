using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.UIElements
{
    /// <summary>
    /// A <see cref="Button"/> that a click selects until <see cref="Unselect"/>.
    /// </summary>
    class SelectedButton : Button
    {
        public bool Selected { get; private set; }

        /// <summary>
        /// Grows 5 px on each side under the mouse and plays the UI sounds.
        /// </summary>
        public SelectedButton(string texture, int x, int y, float scale) : base(texture, x, y, 5, true, scale)
        {
        }

        /// <returns>True when a click selects the button.</returns>
        public override bool Update(GameTime gameTime)
        {
            if (base.Update(gameTime))
            {
                Selected = true;
                return true;
            }
            return false;
        }

        public void Unselect()
        {
            Selected = false;
        }

        /// <summary>
        /// Red while selected, grey while <paramref name="draw"/> is false, white otherwise.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool draw)
        {
            Draw(spriteBatch, Selected ? Color.Red : draw ? Color.White : Color.Gray);
        }
    }
}

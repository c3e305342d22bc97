using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FiveLineDefence.Graphics;
using FiveLineDefence.Resources;

namespace FiveLineDefence.Graphics
{
    /// <summary>
    /// An selectable button animation for Monsters.
    /// </summary>
    class MonsterButtonAnimation
    {
        /// <summary>
        /// Whether the rectangle is currently enlarged, so it grows and shrinks exactly once each.
        /// </summary>
        bool Hover;
        /// <summary>
        /// True when selected.
        /// </summary>
        bool Selected;
        /// <summary>
        /// Delay for checking repeated clicks.
        /// </summary>
        double ButtonPause;

        /// <summary>
        /// The color of the button. Changes when selected.
        /// </summary>
        public Color Color => _Color;
        private Color _Color;
        /// <summary>
        /// The animation the button will play.
        /// </summary>
        private SpriteAnimation _SpriteAnimation;
        private Rectangle _Rectangle;
        /// <summary>
        /// The position of the button.
        /// </summary>
        public Rectangle Position => _Rectangle;

        public bool StatChange { get; set; }

        /// <summary>
        /// Index of the monster the button has stored.
        /// </summary>
        public int MonsterIndex { get; }

        /// <summary>
        /// Construction of the <see cref="MonsterButtonAnimation"/>.
        /// </summary>
        /// <param name="monsterIndex">Monster the button should have in it.</param>
        /// <param name="x">Positon x on the screen.</param>
        /// <param name="y">Position y on the screen.</param>
        /// <param name="size">Size of the button.</param>
        public MonsterButtonAnimation(int monsterIndex, int x, int y, int size = 170)
        {
            // Only monster indices 1 to 10 are accepted.
            if (monsterIndex <= 0 || monsterIndex > 10)
                throw new InvalidOperationException("No such Monster: " + monsterIndex);

            _Color = Color.White;
            _Rectangle = new Rectangle(x, y, size, size);
            StatChange = false;

            MonsterIndex = monsterIndex;
            float[] info = DataFile.GetMonsterInfos(monsterIndex);

            // info[2] is passed as a row count and info[3] as the ratio directly.
            _SpriteAnimation = new SpriteAnimation(ResourceLoader.GetTexture($"Monster{monsterIndex:00}/Idle"), (int)(20 / info[2]), (int)info[2], (int)info[0], (int)info[1], info[3]);
            _SpriteAnimation.Play();
        }

        /// <summary>
        /// Sets the stat change variable to true and selectes the button. Plays the click/select sound.
        /// </summary>
        public void Select()
        {
            // Unselect does not clear StatChange, so whoever reads it must reset it.
            StatChange = true;
            Selected = true;
            _Color = Color.Red;
            ResourceLoader.GetAudio("Click", "UI/").Play();
        }

        /// <summary>
        /// Unselects the button.
        /// </summary>
        public void Unselect()
        {
            Selected = false;
            _Color = Color.White;
        }

        /// <summary>
        /// If the mouse hovers over the button then it is resized to create a closer button feeling. Goes back when the mouse leaves. Checks If the player clicks on the button.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="isButton"></param>
        public void Update(GameTime gameTime, bool isButton = true)
        {
            if(isButton)
            {
                if (_Rectangle.Contains(Mouse.GetState().Position))
                {
                    if (!Hover)
                    {
                        Hover = true;
                        // Grows by 5 px on each side around the same centre, e.g. 170 to 180.
                        _Rectangle.X -= 5;
                        _Rectangle.Y -= 5;
                        _Rectangle.Width += 10;
                        _Rectangle.Height += 10;
                        ResourceLoader.GetAudio("Hover", "UI/").Play();
                    }
                }
                else
                {
                    // A selected button stays enlarged after the mouse leaves. It shrinks on the
                    // first update after Unselect while the mouse is outside.
                    if (Hover && !Selected)
                    {
                        Hover = false;
                        _Rectangle.X += 5;
                        _Rectangle.Y += 5;
                        _Rectangle.Width -= 10;
                        _Rectangle.Height -= 10;
                    }
                }
                // A click is only taken while ButtonPause is zero. Afterwards the pause counts up
                // and resets after 0.5 s, so holding the button down selects again about every
                // half second.
                if (_Rectangle.Contains(Mouse.GetState().Position) && Mouse.GetState().LeftButton == ButtonState.Pressed && ButtonPause == 0)
                {
                    Select();
                    ButtonPause += gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    if (ButtonPause > 0)
                    {
                        ButtonPause += gameTime.ElapsedGameTime.TotalSeconds;
                        if (ButtonPause > 0.5)
                        {
                            ButtonPause = 0;
                        }
                    }
                }
            }
            
            // The animation advances even when isButton is false, so display-only buttons still
            // animate.
            _SpriteAnimation.Update(gameTime);
        }

        /// <summary>
        /// Draws the <see cref="SpriteAnimation"/>.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            _SpriteAnimation.Draw(spriteBatch, Position, false);
        }
    }
}

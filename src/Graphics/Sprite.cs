/*
 * Holds a texture and a screen rectangle and draws the whole texture stretched into that
 * rectangle. Despite their names, TexturePosX and TexturePosY are destination coordinates, not a
 * source region. Any property can be changed after construction.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.Graphics
{
    class Sprite
    {
        public int TexturePosX { get; set; }
        public int TexturePosY { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }
        public Texture2D Texture { get; set; }

        public Rectangle TextureRectangle => new Rectangle(TexturePosX, TexturePosY, Width, Height);

        public Sprite(int texturePosX, int texturePosY, int width, int height, Texture2D texture)
        {
            TexturePosX = texturePosX;
            TexturePosY = texturePosY;
            Width = width;
            Height = height;
            // A null texture throws at construction, so Draw never receives a null texture.
            Texture = texture ?? throw new ArgumentNullException("Texture");
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, TextureRectangle, Color.White);
        }
    }
}

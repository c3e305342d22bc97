using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.Graphics
{
    /// <summary>
    /// Loads the art, sounds and fonts under Content, each once.
    /// </summary>
    static class ResourceLoader
    {
        /// <summary>
        /// The game's content, set in LoadContent. The fonts are built by the content pipeline.
        /// </summary>
        public static ContentManager Content { get; set; }

        private static Dictionary<string, Texture2D> _Textures = new Dictionary<string, Texture2D>();
        private static Dictionary<string, SoundEffect> _Audio = new Dictionary<string, SoundEffect>();

        /// <summary>
        /// The texture Content/{folder}{name}.png. Every call with the same path hands out the same
        /// instance, which SpriteAnimation.SetTexture relies on.
        /// </summary>
        public static Texture2D GetTexture(string name, string folder = "")
        {
            string path = folder + name;
            if (!_Textures.TryGetValue(path, out Texture2D texture))
            {
                using Stream stream = TitleContainer.OpenStream(Path.Combine(Content.RootDirectory, path + ".png"));
                texture = Texture2D.FromStream(MyGame.FiveLineDefence.GDevice, stream);
                _Textures[path] = texture;
            }
            return texture;
        }

        /// <summary>
        /// The sound Content/{folder}{name}.wav.
        /// </summary>
        public static SoundEffect GetAudio(string name, string folder)
        {
            string path = folder + name;
            if (!_Audio.TryGetValue(path, out SoundEffect sound))
            {
                using Stream stream = TitleContainer.OpenStream(Path.Combine(Content.RootDirectory, path + ".wav"));
                sound = SoundEffect.FromStream(stream);
                _Audio[path] = sound;
            }
            return sound;
        }

        /// <summary>
        /// The font built from Content/{name}.spritefont.
        /// </summary>
        public static SpriteFont GetFont(string name)
        {
            return Content.Load<SpriteFont>(name);
        }
    }
}

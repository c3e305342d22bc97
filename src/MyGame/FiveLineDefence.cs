using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FiveLineDefence.Graphics;
using FiveLineDefence.Level;

namespace FiveLineDefence.MyGame
{
    /// <summary>
    /// The game: a 1920×1080 window that runs the <see cref="LevelManager"/>.
    /// </summary>
    internal class FiveLineDefence : Game
    {
        /// <summary>
        /// The graphics device, for the textures that are made in code.
        /// </summary>
        public static GraphicsDevice GDevice { get; private set; }

        /// <summary>
        /// The Start screen, the running level and its result.
        /// </summary>
        public LevelManager LevelManager { get; private set; }

        private GraphicsDeviceManager _Graphics;
        private SpriteBatch _SpriteBatch;
        /// <summary>
        /// Whether Escape was down on the last update, so holding it resets once.
        /// </summary>
        private bool _Escape;

        public FiveLineDefence()
        {
            // Every position in the game is for a 1920×1080 screen.
            _Graphics = new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = 1920,
                PreferredBackBufferHeight = 1080
            };
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            GDevice = GraphicsDevice;
            ResourceLoader.Content = Content;
            _SpriteBatch = new SpriteBatch(GraphicsDevice);
            LevelManager = new LevelManager(new System.Random());
        }

        protected override void Update(GameTime gameTime)
        {
            // Escape leaves the level for the Start screen.
            bool escape = Keyboard.GetState().IsKeyDown(Keys.Escape);
            if (escape && !_Escape)
            {
                LevelManager.Reset();
            }
            _Escape = escape;
            LevelManager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            _SpriteBatch.Begin();
            LevelManager.Draw(_SpriteBatch);
            _SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

using FiveLineDefence.Graphics;

namespace FiveLineDefence.Tests
{
    /// <summary>
    /// One game, started for one frame on a thread of its own: MonoGame takes OpenGL work only
    /// from the thread that created the game, so every test that draws or loads runs there.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> _Work = new BlockingCollection<Action>();
        private readonly Thread _Thread;

        internal MyGame.FiveLineDefence Game { get; private set; }

        public GameFixture()
        {
            _Thread = new Thread(() =>
            {
                foreach (Action work in _Work.GetConsumingEnumerable())
                {
                    work();
                }
            });
            _Thread.Start();
            Run(() =>
            {
                Game = new MyGame.FiveLineDefence();
                Game.RunOneFrame();
            });
        }

        /// <summary>
        /// Runs <paramref name="test"/> on the game's thread and hands on what it throws.
        /// </summary>
        public void Run(Action test)
        {
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            _Work.Add(() =>
            {
                try
                {
                    test();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                done.Set();
            });
            done.Wait();
            error?.Throw();
        }

        /// <summary>
        /// The colours that <paramref name="draw"/> leaves at <paramref name="points"/> of a 1920×1080 frame.
        /// </summary>
        internal Color[] Pixels(Action<SpriteBatch> draw, params Point[] points)
        {
            GraphicsDevice device = MyGame.FiveLineDefence.GDevice;
            using var target = new RenderTarget2D(device, 1920, 1080);
            using var spriteBatch = new SpriteBatch(device);
            device.SetRenderTarget(target);
            spriteBatch.Begin();
            draw(spriteBatch);
            spriteBatch.End();
            device.SetRenderTarget(null);

            var pixels = new Color[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                target.GetData(0, new Rectangle(points[i], new Point(1, 1)), pixels, i, 1);
            }
            return pixels;
        }

        /// <summary>
        /// The one colour of a placeholder texture.
        /// </summary>
        internal static Color Colour(string texture)
        {
            var pixel = new Color[1];
            ResourceLoader.GetTexture(texture).GetData(0, new Rectangle(0, 0, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        /// <summary>
        /// A frame of <paramref name="seconds"/>.
        /// </summary>
        internal static GameTime Step(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            _Work.CompleteAdding();
            _Thread.Join();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}

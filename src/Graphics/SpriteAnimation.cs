/*
 * Plays a grid sprite sheet. Elapsed playback time times Fps gives a frame number, which maps to a
 * column and row used as the source rectangle when drawing. Time only advances while Playing. The
 * initial state is Stopped, so Play must be called before anything animates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.Graphics
{
    public enum AnimationState
    {
        Stopped,
        Paused,
        Playing
    }
    internal class SpriteAnimation
    {
        private const double DEFAULT_FPS = 20.0d;
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public int SpriteCount { get => this.RowCount * this.ColumnCount; }
        public double TotalDuration { get => this.SpriteCount / this.Fps; }
        public int SpriteWidth { get; set; }
        public int SpriteHeight { get; set; }
        /// <summary>
        /// The frame is PlaybackTime * Fps. With 20 fps, 4 columns and 2 rows, 0.3 s gives frame 6,
        /// so column 6 % 4 = 2 and row 6 / 4 = 1.5, truncated to 1.
        /// </summary>
        public int CurrentOffsetX { get => (int) (this.PlaybackTime * this.Fps % this.ColumnCount); }
        public int CurrentOffsetY { get => (int) (this.PlaybackTime * this.Fps / this.ColumnCount % this.RowCount); }
        public double PlaybackTime { get; set; }
        public double Fps { get; set; } = DEFAULT_FPS;
        public Texture2D Texture { get; private set; }
        public AnimationState State { get; set; }
        private Rectangle Rectangle;
        public Rectangle _DestRectangle;
        private float Ratio;
        public SpriteAnimation(Texture2D texture, int rowCount, int columnCount, int spriteWidth, int spriteHeight, float ratio = 0) {
            this.Texture = (texture) ?? throw new ArgumentNullException("Texture");
            this.RowCount = rowCount;
            this.ColumnCount = columnCount;
            this.SpriteWidth = spriteWidth;
            this.SpriteHeight = spriteHeight;
            this.Ratio = ratio;
            this.Rectangle = new Rectangle(this.CurrentOffsetX * this.SpriteWidth, this.CurrentOffsetY * this.SpriteHeight, this.SpriteWidth, this.SpriteHeight);
        }
        public void Update(GameTime gameTime) {
            if (State == AnimationState.Playing) {
                // update playbacktime
                PlaybackTime += gameTime.ElapsedGameTime.TotalSeconds;
                // Wraps to the start once time passes SpriteCount / Fps; for example, 8 frames at
                // 20 fps loop every 0.4 s. Any overshoot is dropped rather than carried over.
                if (PlaybackTime > TotalDuration) {
                    PlaybackTime = 0;
                }
            }
        }

        public void SetTexture(String name) {
            Texture2D texture = ResourceLoader.GetTexture(name, "");
            // Playback restarts only when the texture actually changes, so repeating the same name
            // each frame keeps the animation running.
            if (this.Texture != texture) {
                this.PlaybackTime = 0;
                this.Texture = texture;
            }
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle destRectangle, bool flip = false) {
            // The source rectangle is recomputed on every draw from the current playback time.
            this.Rectangle.X = this.CurrentOffsetX * this.SpriteWidth;
            this.Rectangle.Y = this.CurrentOffsetY * this.SpriteHeight;
            if (this.Ratio != 0) {
                // A non-zero ratio replaces the given width with height times ratio.
                destRectangle.Width = (int)(destRectangle.Height * this.Ratio);
            }
            if (!flip) { spriteBatch.Draw(this.Texture, destRectangle, this.Rectangle, Color.White); }
            else { spriteBatch.Draw(this.Texture, destRectangle, this.Rectangle, Color.White, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f); }
        }
        public void Play() {
            this.State = AnimationState.Playing;
        }
        public void Pause() {
            this.State = AnimationState.Paused;
        }
        public void Stop() {
            // Unlike Pause, Stop also rewinds to the first frame.
            this.State = AnimationState.Stopped;
            this.PlaybackTime = 0;
        }
    }
}

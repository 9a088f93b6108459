using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    /// <summary>
    /// A strip of equally wide frames laid side by side in one texture, played by AnimationPlayer.
    /// </summary>
    public class Animation
    {
        private Texture2D texture;
        private int frameWidth;
        private float frameTime;
        private bool isLooping;
        private int stopFrame = -1;

        public Animation(Texture2D texture, int frameWidth, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.frameWidth = frameWidth;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
        }

        public Texture2D Texture { get { return texture; } }

        public int FrameWidth { get { return frameWidth; } }

        /// <summary>
        /// A strip is one row of frames, so a frame is as tall as the texture.
        /// </summary>
        public int FrameHeight { get { return texture.Height; } }

        public float FrameTime { get { return frameTime; } }

        public bool IsLooping { get { return isLooping; } }

        /// <summary>
        /// Frames in the strip, or only those up to the stop frame when one is set.
        /// </summary>
        public int FrameCount
        {
            get
            {
                int count = texture.Width / frameWidth;
                if (stopFrame >= 0 && stopFrame + 1 < count)
                    return stopFrame + 1;
                return count;
            }
        }

        /// <summary>
        /// Plays the strip only up to this frame, so a non-looping animation completes there.
        /// </summary>
        public void SetStopFrame(int frame)
        {
            stopFrame = frame;
        }
    }
}

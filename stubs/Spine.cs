// Stand-in for the Spine runtime (Spine.Unity): a skeleton widget whose animation state remembers
// each track's current animation. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        private Dictionary<int, string> m_Tracks = new Dictionary<int, string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            m_Tracks[trackIndex] = animationName;
        }

        // The name of the track's current animation, or null.
        public string GetCurrent(int trackIndex)
        {
            string animationName;
            m_Tracks.TryGetValue(trackIndex, out animationName);
            return animationName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}

// Stand-in for the Spine runtime and its Unity component, which no registry serves: a blank
// skeleton, as the art is missing, with only what src/ calls. Bones have no constraints, so a
// bone's world place is its local one, and a blank animation lasts 0 s.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public float ScaleX = 1;
        Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Bone FindBone(string boneName) => bones.TryGetValue(boneName, out Bone bone) ? bone : bones[boneName] = new Bone();
        public Slot FindSlot(string slotName) => slots.TryGetValue(slotName, out Slot slot) ? slot : slots[slotName] = new Slot();
    }

    public class Bone
    {
        public float X;
        public float Y;
    }

    public class Slot
    {
        public float R = 1;
        public float G = 1;
        public float B = 1;
        public float A = 1;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        public float MixDuration;
        public float MixTime;
        public event TrackEntryDelegate Complete;
        internal string animation;
        internal bool loop;
        internal bool done;
        internal TrackEntry next;

        internal void OnComplete() => Complete?.Invoke(this);
        public override string ToString() => animation;
    }

    public class AnimationState
    {
        Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) => tracks.GetValueOrDefault(trackIndex);

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { animation = animationName, loop = loop };
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.next != null)
            {
                last = last.next;
            }
            return last.next = new TrackEntry { animation = animationName, loop = loop };
        }

        /// <summary>
        /// A non-looping entry completes on its first update, then the next queued entry starts.
        /// </summary>
        public void Update(float delta)
        {
            foreach (int track in tracks.Keys.ToList())
            {
                TrackEntry entry = tracks[track];
                if (!entry.loop && !entry.done)
                {
                    entry.done = true;
                    entry.OnComplete();
                }
                if (entry.done && entry.next != null && tracks[track] == entry)
                {
                    tracks[track] = entry.next;
                }
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>
    /// Its skeleton and animation state are ready when it is added; each frame advances the state.
    /// </summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        public AnimationState AnimationState = new AnimationState();

        void Update() => AnimationState.Update(Time.deltaTime);
    }

    public static class SkeletonExtensions
    {
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.TransformPoint(new Vector3(bone.X, bone.Y, 0));
        }

        public static void SetLocalPosition(this Bone bone, Vector2 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }

        public static void SetColor(this Slot slot, Color color)
        {
            slot.R = color.r;
            slot.G = color.g;
            slot.B = color.b;
            slot.A = color.a;
        }
    }
}

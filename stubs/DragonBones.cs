// A plain stand-in for the DragonBones runtime (namespace DragonBones), not the runtime itself: only the
// members that the hunter calls. A UnityArmatureComponent, a behaviour of the engine stand-in, reads its clips
// at Awake from the skeleton data file that skeletonFile names, in DragonBones' JSON form: frameRate, then
// each animation of the first armature with its name, duration in frames, playTimes (0 for a loop) and its
// event timeline, frame, whose entries have a duration and events by name. Each engine frame it advances the
// playing clip by Time.deltaTime × timeScale and calls its listeners with FRAME_EVENT for every event frame
// passed, in order. Nothing is drawn: there are no bones, slots or textures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace DragonBones
{
    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";

        public string name;
    }

    public delegate void ListenerDelegate(string type, EventObject eventObject);

    public class Animation
    {
        public float timeScale = 1f;

        internal readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();

        private Clip playing;

        private float position;

        private int played;

        public string lastAnimationName { get; private set; }

        // Starts the named clip from its start.
        public void Play(string animationName)
        {
            playing = clips[animationName];
            lastAnimationName = animationName;
            position = 0f;
            played = 0;
        }

        // Moves the playing clip on by the given frames and yields the name of each event passed, in order.
        // A clip that plays a number of times holds at its end; a looping clip wraps.
        internal IEnumerable<string> Advance(float frames)
        {
            while (playing != null && (playing.playTimes == 0 || played < playing.playTimes))
            {
                float stop = Math.Min(position + frames, playing.duration);
                foreach ((float at, string name) in playing.events)
                {
                    if (at > position && at <= stop)
                    {
                        yield return name;
                    }
                }

                frames -= stop - position;
                position = stop;
                if (position < playing.duration)
                {
                    yield break;
                }

                if (++played < playing.playTimes || playing.playTimes == 0)
                {
                    position = 0f;
                }

                if (frames <= 0f)
                {
                    yield break;
                }
            }
        }
    }

    internal class Clip
    {
        public float duration;

        public int playTimes;

        public readonly List<(float at, string name)> events = new List<(float, string)>();
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        // The skeleton data file, relative to the program's folder.
        public string skeletonFile;

        public int sortingOrder;

        private readonly List<(string type, ListenerDelegate listener)> listeners = new List<(string, ListenerDelegate)>();

        private float frameRate;

        public Animation animation { get; } = new Animation();

        public void AddDBEventListener(string type, ListenerDelegate listener) => listeners.Add((type, listener));

        private void Awake()
        {
            using JsonDocument data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, skeletonFile)));
            frameRate = data.RootElement.GetProperty("frameRate").GetSingle();
            foreach (JsonElement clip in data.RootElement.GetProperty("armature")[0].GetProperty("animation").EnumerateArray())
            {
                Clip read = new Clip { duration = clip.GetProperty("duration").GetSingle(), playTimes = clip.GetProperty("playTimes").GetInt32() };
                float at = 0f;
                if (clip.TryGetProperty("frame", out JsonElement frames))
                {
                    foreach (JsonElement frame in frames.EnumerateArray())
                    {
                        if (frame.TryGetProperty("events", out JsonElement events))
                        {
                            foreach (JsonElement e in events.EnumerateArray())
                            {
                                read.events.Add((at, e.GetProperty("name").GetString()));
                            }
                        }

                        at += frame.GetProperty("duration").GetSingle();
                    }
                }

                animation.clips[clip.GetProperty("name").GetString()] = read;
            }
        }

        private void Update()
        {
            foreach (string name in animation.Advance(Time.deltaTime * animation.timeScale * frameRate))
            {
                foreach ((string type, ListenerDelegate listener) in listeners.ToArray())
                {
                    if (type == EventObject.FRAME_EVENT)
                    {
                        listener(type, new EventObject { name = name });
                    }
                }
            }
        }
    }
}

// Stand-in for Spine's runtime (spine-csharp 2.1: Spine.AnimationState, TrackEntry, Animation, Event, EventData,
// Skeleton, SkeletonData, Slot, SlotData, Bone, BoneData, Attachment) and its Unity side, which this version keeps in
// the global namespace (SkeletonRenderer, SkeletonAnimation, SkeletonDataAsset). Spine is a renderer: nothing is drawn
// here. AnimationState keeps its tracks as Spine 2.1 does (SetAnimation, AddAnimation with loop and delay, GetCurrent,
// ClearTracks, TimeScale), SkeletonAnimation.Update advances them by Time.deltaTime * timeScale on the frame loop and
// raises Start, End, Complete and Event as Spine does (a non-looping entry without a next one is cleared the frame after
// it completes, so GetCurrent and AnimationName then give null).
//
// The skeleton files (the art) are missing, so each animation is plain data:
// - its duration is SkeletonDataAsset.DefaultDuration (1 second) unless the skeleton's description names another;
// - it raises one event named "hit" halfway (at half its duration) unless the description names others. The battle's
//   event handlers (BattleMgr EventChCode*/EventMonsCode*) take each event of an attack or skill animation that is not
//   named "..._end" as one hit, and a skill with N hits (skillAttackCnt) needs N events, which a description gives.
// A description (SkeletonDataAsset.animations, or SkeletonRenderer.animationData in a prefab stand-in that has no
// SkeletonDataAsset; a text file in an asset bundle loaded as a SkeletonDataAsset is one too) holds one animation a
// line (or separated by ';'): its name, its duration in seconds, then its events, each `name@seconds` or `name*count`
// (count events spread evenly over the animation). Lines starting with # are comments. For example:
//   attack_01 1.2 hit@0.6
//   skill_01 2 hit*3 skill_end@1.9
// Slots and bones are made on demand, named as the caller asks (FindSlot, FindBone, SetAttachment never fail).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Spine
{
	public class EventData
	{
		readonly string name;
		public EventData(string name) { this.name = name; }
		public string Name { get { return name; } }
		public int Int { get; set; }
		public float Float { get; set; }
		public string String { get; set; }
		public override string ToString() { return name; }
	}

	public class Event
	{
		readonly EventData data;
		public Event(EventData data) { this.data = data; }
		public EventData Data { get { return data; } }
		public int Int { get; set; }
		public float Float { get; set; }
		public string String { get; set; }
		// Spine's Event.ToString is its name: the battle tells "..._end" events apart by it.
		public override string ToString() { return data.Name; }
	}

	public class Animation
	{
		// The decompiled callers read both the fields (same assembly in Unity) and the properties.
		public string name;
		public float duration;
		internal readonly List<KeyValuePair<float, EventData>> events = new List<KeyValuePair<float, EventData>>();

		public Animation(string name, float duration) { this.name = name; this.duration = duration; }
		public string Name { get { return name; } }
		public float Duration { get { return duration; } set { duration = value; } }

		// The events with lastTime < time <= now; a looping animation wraps around its duration.
		internal void CollectEvents(float lastTime, float time, bool loop, List<Event> found)
		{
			if (loop && duration > 0f)
			{
				if (time - Math.Max(lastTime, 0f) >= duration) { Collect(-1f, float.MaxValue, found); return; }
				time %= duration;
				lastTime %= duration;
				if (lastTime > time) { Collect(lastTime, float.MaxValue, found); lastTime = -1f; }
			}
			Collect(lastTime, time, found);
		}
		void Collect(float after, float upTo, List<Event> found)
		{
			foreach (KeyValuePair<float, EventData> e in events)
				if (e.Key > after && e.Key <= upTo)
				{
					Event ev = new Event(e.Value);
					ev.Int = e.Value.Int;
					ev.Float = e.Value.Float;
					ev.String = e.Value.String;
					found.Add(ev);
				}
		}
		public override string ToString() { return name; }
	}

	public class SkeletonData
	{
		readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
		public string name;
		public float defaultDuration = 1f;

		public SkeletonData(string name, string description, float defaultDuration)
		{
			this.name = name;
			this.defaultDuration = defaultDuration;
			if (string.IsNullOrEmpty(description)) return;
			foreach (string raw in description.Split('\n', ';'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				float duration = defaultDuration;
				if (parts.Length > 1) float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out duration);
				Animation a = new Animation(parts[0], duration);
				for (int i = 2; i < parts.Length; i++) AddEvents(a, parts[i]);
				animations[a.name] = a;
			}
		}
		static void AddEvents(Animation a, string spec)
		{
			int at = spec.IndexOf('@'), star = spec.IndexOf('*');
			if (star > 0)
			{
				int count;
				int.TryParse(spec.Substring(star + 1), out count);
				EventData data = new EventData(spec.Substring(0, star));
				for (int i = 0; i < count; i++) a.events.Add(new KeyValuePair<float, EventData>(a.duration * (i + 0.5f) / count, data));
				return;
			}
			float time = a.duration * 0.5f;
			if (at > 0) float.TryParse(spec.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out time);
			a.events.Add(new KeyValuePair<float, EventData>(time, new EventData(at > 0 ? spec.Substring(0, at) : spec)));
		}

		public string Name { get { return name; } }
		// An animation that no description names: the default duration, one "hit" event halfway.
		public Animation FindAnimation(string animationName)
		{
			if (animationName == null) throw new ArgumentNullException("animationName");
			Animation a;
			if (!animations.TryGetValue(animationName, out a))
			{
				a = new Animation(animationName, defaultDuration);
				a.events.Add(new KeyValuePair<float, EventData>(defaultDuration * 0.5f, new EventData("hit")));
				animations[animationName] = a;
			}
			return a;
		}
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal float lastTime = -1f;
		internal float delay;
		float time, endTime, timeScale = 1f;
		bool loop;

		// The decompiled callers read Spine's internal field too (same assembly in Unity).
		public Animation animation;

		public event AnimationState.StartEndDelegate Start, End;
		public event AnimationState.EventDelegate Event;
		public event AnimationState.CompleteDelegate Complete;

		internal TrackEntry(Animation animation, bool loop)
		{
			this.animation = animation;
			this.loop = loop;
			endTime = animation.duration;
		}

		public Animation Animation { get { return animation; } }
		public TrackEntry Next { get { return next; } }
		public float Delay { get { return delay; } set { delay = value; } }
		public float Time { get { return time; } set { time = value; } }
		public float LastTime { get { return lastTime; } set { lastTime = value; } }
		public float EndTime { get { return endTime; } set { endTime = value; } }
		public float TimeScale { get { return timeScale; } set { timeScale = value; } }
		public bool Loop { get { return loop; } set { loop = value; } }
		public bool IsComplete { get { return !loop && time >= endTime; } }

		internal void OnStart(AnimationState state, int index) { if (Start != null) Start(state, index); }
		internal void OnEnd(AnimationState state, int index) { if (End != null) End(state, index); }
		internal void OnEvent(AnimationState state, int index, Event e) { if (Event != null) Event(state, index, e); }
		internal void OnComplete(AnimationState state, int index, int loopCount) { if (Complete != null) Complete(state, index, loopCount); }
		public override string ToString() { return animation == null ? "<none>" : animation.name; }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		readonly SkeletonData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		readonly List<Event> events = new List<Event>();
		float timeScale = 1f;

		public event StartEndDelegate Start, End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		public AnimationState(SkeletonData data) { this.data = data; }
		public SkeletonData Data { get { return data; } }
		public float TimeScale { get { return timeScale; } set { timeScale = value; } }

		// Advances each track; completes, chains to the next queued entry, or clears an ended non-looping one.
		public void Update(float delta)
		{
			delta *= timeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float time = current.Time + delta * current.TimeScale;
				float endTime = current.EndTime;
				current.Time = time;
				bool completed = current.Loop
					? endTime > 0f && (current.lastTime % endTime > time % endTime || time - Math.Max(current.lastTime, 0f) >= endTime)
					: current.lastTime < endTime && time >= endTime;
				if (completed)
				{
					int count = endTime > 0f ? (int)(time / endTime) : 1;
					current.OnComplete(this, i, count);
					if (Complete != null) Complete(this, i, count);
					if (i >= tracks.Count || tracks[i] != current) continue;
				}
				TrackEntry next = current.next;
				if (next != null)
				{
					next.Time = current.lastTime - next.delay;
					if (next.Time >= 0f) SetCurrent(i, next);
				}
				else if (!current.Loop && current.lastTime >= endTime) ClearTrack(i);
			}
		}

		// Raises the events the tracks passed since the last call.
		public void Apply(Skeleton skeleton)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				events.Clear();
				float time = current.Time;
				if (!current.Loop && time > current.EndTime) time = current.EndTime;
				current.animation.CollectEvents(current.lastTime, time, current.Loop, events);
				current.lastTime = current.Time;
				foreach (Event e in events.ToArray())
				{
					current.OnEvent(this, i, e);
					if (Event != null) Event(this, i, e);
				}
			}
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
			tracks.Clear();
		}
		public void ClearTrack(int trackIndex)
		{
			if (trackIndex >= tracks.Count) return;
			TrackEntry current = tracks[trackIndex];
			if (current == null) return;
			tracks[trackIndex] = null;
			current.OnEnd(this, trackIndex);
			if (End != null) End(this, trackIndex);
		}

		TrackEntry ExpandToIndex(int index)
		{
			if (index < 0) throw new ArgumentOutOfRangeException("index");
			while (tracks.Count <= index) tracks.Add(null);
			return tracks[index];
		}
		void SetCurrent(int index, TrackEntry entry)
		{
			TrackEntry current = ExpandToIndex(index);
			if (current != null)
			{
				tracks[index] = null;
				current.OnEnd(this, index);
				if (End != null) End(this, index);
			}
			tracks[index] = entry;
			entry.OnStart(this, index);
			if (Start != null) Start(this, index);
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return SetAnimation(trackIndex, data.FindAnimation(animationName), loop); }
		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			TrackEntry entry = new TrackEntry(animation, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) { return AddAnimation(trackIndex, data.FindAnimation(animationName), loop, delay); }
		// Queues after the track's last entry: a delay of 0 or less starts it when that entry ends (plus the delay).
		public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry(animation, loop);
			TrackEntry last = ExpandToIndex(trackIndex);
			if (last == null)
			{
				entry.delay = 0f;
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null) last = last.next;
			last.next = entry;
			if (delay <= 0f) delay += last.EndTime;
			entry.delay = delay;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex < 0 || trackIndex >= tracks.Count ? null : tracks[trackIndex]; }
		public override string ToString()
		{
			List<string> names = new List<string>();
			foreach (TrackEntry t in tracks) if (t != null) names.Add(t.ToString());
			return names.Count == 0 ? "<none>" : string.Join(", ", names.ToArray());
		}
	}

	public class BoneData
	{
		readonly string name;
		public float x, y, rotation, scaleX = 1f, scaleY = 1f;
		public BoneData(string name) { this.name = name; }
		public string Name { get { return name; } }
	}

	public class Bone
	{
		public readonly BoneData data;
		public float x, y, rotation, scaleX = 1f, scaleY = 1f;
		public Bone(BoneData data) { this.data = data; SetToSetupPose(); }
		public BoneData Data { get { return data; } }
		public void SetToSetupPose() { x = data.x; y = data.y; rotation = data.rotation; scaleX = data.scaleX; scaleY = data.scaleY; }
	}

	public class SlotData
	{
		readonly string name;
		public readonly BoneData boneData;
		public string attachmentName;
		public SlotData(string name, BoneData boneData) { this.name = name; this.boneData = boneData; attachmentName = name; }
		public string Name { get { return name; } }
		public BoneData BoneData { get { return boneData; } }
	}

	public class Attachment
	{
		readonly string name;
		public Attachment(string name) { this.name = name; }
		public string Name { get { return name; } }
		public override string ToString() { return name; }
	}

	public class Slot
	{
		public readonly SlotData data;
		public readonly Bone bone;
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		public Attachment attachment;
		public Slot(SlotData data, Bone bone) { this.data = data; this.bone = bone; SetToSetupPose(); }
		public SlotData Data { get { return data; } }
		public Bone Bone { get { return bone; } }
		public Attachment Attachment { get { return attachment; } set { attachment = value; } }
		public void SetToSetupPose()
		{
			r = g = b = a = 1f;
			attachment = data.attachmentName == null ? null : new Attachment(data.attachmentName);
		}
		public override string ToString() { return data.Name; }
	}

	public class Skeleton
	{
		readonly SkeletonData data;
		readonly List<Bone> bones = new List<Bone>();
		readonly List<Slot> slots = new List<Slot>();
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		public float x, y, time;
		public bool flipX, flipY;
		public string skinName;

		public Skeleton(SkeletonData data) { this.data = data; }
		public SkeletonData Data { get { return data; } }
		public List<Bone> Bones { get { return bones; } }
		public List<Slot> Slots { get { return slots; } }
		public bool FlipX { get { return flipX; } set { flipX = value; } }
		public bool FlipY { get { return flipY; } set { flipY = value; } }

		public Bone FindBone(string boneName)
		{
			foreach (Bone bone in bones) if (bone.data.Name == boneName) return bone;
			Bone made = new Bone(new BoneData(boneName));
			bones.Add(made);
			return made;
		}
		public Slot FindSlot(string slotName)
		{
			foreach (Slot slot in slots) if (slot.data.Name == slotName) return slot;
			Slot made = new Slot(new SlotData(slotName, new BoneData(slotName)), FindBone(slotName));
			slots.Add(made);
			return made;
		}
		// A null attachment name hides the slot's image; any other name shows that attachment.
		public void SetAttachment(string slotName, string attachmentName)
		{
			FindSlot(slotName).attachment = attachmentName == null ? null : new Attachment(attachmentName);
		}
		public void SetSkin(string skinName) { this.skinName = skinName; }
		public void SetColor(UnityEngine.Color color) { r = color.r; g = color.g; b = color.b; a = color.a; }
		public void SetToSetupPose() { SetBonesToSetupPose(); SetSlotsToSetupPose(); }
		public void SetBonesToSetupPose() { foreach (Bone bone in bones) bone.SetToSetupPose(); }
		public void SetSlotsToSetupPose() { foreach (Slot slot in slots) slot.SetToSetupPose(); }
		public void Update(float delta) { time += delta; }
	}
}

// The skeleton's data: what its animations are (see the top of this file); the art is missing.
public class SkeletonDataAsset : UnityEngine.ScriptableObject
{
	public static float DefaultDuration = 1f;
	// Stand-in field: the description of the animations (one `name seconds events...` a line).
	public string animations;
	Spine.SkeletonData skeletonData;

	public static SkeletonDataAsset FromText(string name, string description)
	{
		SkeletonDataAsset asset = new SkeletonDataAsset();
		asset.name = name;
		asset.animations = description;
		return asset;
	}
	public Spine.SkeletonData GetSkeletonData(bool quiet)
	{
		if (skeletonData == null) skeletonData = new Spine.SkeletonData(name, animations, DefaultDuration);
		return skeletonData;
	}
	public void Reset() { skeletonData = null; }
}

public class SkeletonRenderer : UnityEngine.MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;
	// Stand-in field: a prefab stand-in without a SkeletonDataAsset describes its animations here.
	public string animationData;
	[NonSerialized] public bool valid;
	Spine.Skeleton skeletonValue;

	public Spine.Skeleton skeleton
	{
		get { if (skeletonValue == null) Reset(); return skeletonValue; }
		set { skeletonValue = value; }
	}

	protected Spine.SkeletonData SkeletonData
	{
		get
		{
			if (skeletonDataAsset == null) skeletonDataAsset = SkeletonDataAsset.FromText(name, animationData);
			return skeletonDataAsset.GetSkeletonData(false);
		}
	}

	// Builds the skeleton anew from skeletonDataAsset (as Spine does on Awake and when the data is changed).
	public virtual void Reset()
	{
		skeletonValue = new Spine.Skeleton(SkeletonData);
		if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeletonValue.SetSkin(initialSkinName);
		valid = true;
	}

	public virtual void Awake() { Reset(); }
}

public class SkeletonAnimation : SkeletonRenderer
{
	public float timeScale = 1f;
	public bool loop;
	[UnityEngine.SerializeField] string _animationName;
	Spine.AnimationState stateValue;

	public Spine.AnimationState state
	{
		get { if (stateValue == null) Reset(); return stateValue; }
		set { stateValue = value; }
	}

	// The animation on track 0 (null once a non-looping one has ended); setting it plays it with `loop`.
	public string AnimationName
	{
		get
		{
			Spine.TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.Animation.Name;
		}
		set
		{
			if (_animationName == value) return;
			_animationName = value;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	public override void Reset()
	{
		base.Reset();
		stateValue = new Spine.AnimationState(skeleton.Data);
		if (!string.IsNullOrEmpty(_animationName))
		{
			stateValue.SetAnimation(0, _animationName, loop);
			Advance(0f);
		}
	}

	public virtual void Update() { Advance(UnityEngine.Time.deltaTime); }

	void Advance(float deltaTime)
	{
		if (!valid) return;
		deltaTime *= timeScale;
		skeleton.Update(deltaTime);
		state.Update(deltaTime);
		state.Apply(skeleton);
	}
}

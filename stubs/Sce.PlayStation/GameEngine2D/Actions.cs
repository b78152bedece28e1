// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	// Functions run when their node's time reaches their interval (0: every frame). Other threads may
	// schedule and unschedule: the list is locked and each frame runs a snapshot of it.
	public class Scheduler
	{
		private class Entry
		{
			public Node Node;
			public Action<float> Fn;
			public float Interval, Time;
			public int Priority;
			public bool Paused, Removed;
		}

		private readonly List<Entry> entries = new List<Entry>();

		public static Scheduler Instance { get; } = new Scheduler();

		public void Schedule(Node node, Action<float> fn, float interval, bool paused, int priority)
		{
			lock (entries)
			{
				int i = entries.Count;
				while (i > 0 && entries[i - 1].Priority > priority)
					i--;
				entries.Insert(i, new Entry { Node = node, Fn = fn, Interval = interval, Paused = paused, Priority = priority });
			}
		}

		internal void Unschedule(Node node, Action<float> fn)
		{
			Remove(e => e.Node == node && e.Fn.Equals(fn));
		}

		internal void RemoveNode(Node node) { Remove(e => e.Node == node); }

		private void Remove(Predicate<Entry> match)
		{
			lock (entries)
			{
				foreach (Entry e in entries)
					if (match(e))
						e.Removed = true;
				entries.RemoveAll(e => e.Removed);
			}
		}

		internal void Update(float dt)
		{
			Entry[] now;
			lock (entries)
				now = entries.ToArray();
			foreach (Entry e in now)
			{
				if (e.Removed || e.Paused || e.Node.Paused)
					continue;
				e.Time += dt;
				if (e.Time < e.Interval)
					continue;
				float t = e.Time;
				e.Time = e.Interval > 0 ? Math.Min(e.Time - e.Interval, e.Interval) : 0;
				e.Fn(t);
			}
		}
	}

	internal class ActionManager
	{
		private readonly List<ActionBase> actions = new List<ActionBase>();

		public static ActionManager Instance { get; } = new ActionManager();

		public void Add(Node node, ActionBase a)
		{
			a.Target = node;
			a.Reset();
			lock (actions)
			{
				actions.Remove(a);
				actions.Add(a);
			}
		}

		public ActionBase Find(Node node, int tag)
		{
			lock (actions)
				return actions.Find(a => a.Target == node && a.Tag == tag);
		}

		public void Stop(ActionBase a)
		{
			lock (actions)
				if (a != null && actions.Remove(a))
					a.Target = null;
		}

		public void RemoveNode(Node node)
		{
			lock (actions)
				foreach (ActionBase a in actions.FindAll(a => a.Target == node))
					Stop(a);
		}

		public void Update(float dt)
		{
			ActionBase[] now;
			lock (actions)
				now = actions.ToArray();
			foreach (ActionBase a in now)
			{
				Node n = a.Target;
				if (n == null || n.Paused)
					continue;
				if (a.Step(dt) >= 0 && a.Target == n)
					Stop(a);
			}
		}
	}

	public abstract class ActionBase
	{
		public int Tag { get; set; }
		internal Node Target;
		internal bool Started;

		internal virtual void Reset() { Started = false; }

		// Advances by dt: returns the time left over once finished, or -1 while running.
		internal abstract float Step(float dt);
	}

	public abstract class ActionWithDuration : ActionBase
	{
		private float elapsed;

		public float Duration { get; set; }
		public Func<float, float> Tween { get; set; } = t => t;

		internal override void Reset() { base.Reset(); elapsed = 0; }

		internal override float Step(float dt)
		{
			if (!Started)
			{
				Started = true;
				Begin();
			}
			elapsed += dt;
			bool done = elapsed >= Duration;
			Apply(done ? 1 : Tween(elapsed / Duration));
			return done ? elapsed - Duration : -1;
		}

		internal virtual void Begin() { }
		internal virtual void Apply(float t) { }
	}

	public class DelayTime : ActionWithDuration
	{
		public DelayTime() { }
		public DelayTime(float duration) { Duration = duration; }
	}

	public class MoveTo : ActionWithDuration
	{
		private Vector2 from, to;
		public MoveTo(Vector2 target, float duration) { to = target; Duration = duration; }
		internal override void Begin() { from = Target.Position; }
		internal override void Apply(float t) { Target.Position = t >= 1 ? to : from + (to - from) * t; }
	}

	public class MoveBy : ActionWithDuration
	{
		private Vector2 by;
		private float done;
		public MoveBy(Vector2 delta, float duration) { by = delta; Duration = duration; }
		internal override void Begin() { done = 0; }
		internal override void Apply(float t) { Target.Position += by * (t - done); done = t; }
	}

	public class ScaleTo : ActionWithDuration
	{
		private Vector2 from, to;
		public ScaleTo(Vector2 target, float duration) { to = target; Duration = duration; }
		internal override void Begin() { from = Target.Scale; }
		internal override void Apply(float t) { Target.Scale = t >= 1 ? to : from + (to - from) * t; }
	}

	public class TintTo : ActionWithDuration
	{
		private Vector4 from, to;
		public TintTo(Vector4 color, float duration) { to = color; Duration = duration; }
		internal override void Begin() { from = Color; }
		internal override void Apply(float t) { Color = t >= 1 ? to : from + (to - from) * t; }

		private Vector4 Color
		{
			get { return Target is SpriteBase s ? s.Color : Target is Label l ? l.Color : to; }
			set
			{
				if (Target is SpriteBase s)
					s.Color = value;
				else if (Target is Label l)
					l.Color = value;
			}
		}
	}

	public class RotateTo : ActionWithDuration
	{
		private Vector2 to;
		private float from, turn;
		// target: the unit vector (cos, sin) of the final angle.
		public RotateTo(Vector2 target, float duration) { to = target; Duration = duration; }

		internal override void Begin()
		{
			from = Target.Rotation.Angle();
			turn = to.Angle() - from;
			turn -= FMath.PI * 2 * (float)Math.Round(turn / (FMath.PI * 2));
		}

		internal override void Apply(float t)
		{
			Target.Rotation = t >= 1 ? to : new Vector2(FMath.Cos(from + turn * t), FMath.Sin(from + turn * t));
		}
	}

	public class CallFunc : ActionBase
	{
		private readonly Action fn;
		public CallFunc(Action fn) { this.fn = fn; }
		internal override float Step(float dt) { fn(); return dt; }
	}

	public class Sequence : ActionBase
	{
		private readonly List<ActionBase> items = new List<ActionBase>();
		private int index;

		public void Add(ActionBase a) { items.Add(a); }

		internal override void Reset()
		{
			base.Reset();
			index = 0;
			foreach (ActionBase a in items)
				a.Reset();
		}

		internal override float Step(float dt)
		{
			Node n = Target;
			for (; index < items.Count; index++)
			{
				items[index].Target = n;
				dt = items[index].Step(dt);
				if (dt < 0)
					return -1;
				if (Target != n)
					return 0;
			}
			return dt;
		}
	}

	public class RepeatForever : ActionBase
	{
		public ActionBase InnerAction { get; set; }

		internal override void Reset() { base.Reset(); InnerAction.Reset(); }

		internal override float Step(float dt)
		{
			InnerAction.Target = Target;
			float left = InnerAction.Step(dt);
			while (left >= 0 && Target != null)
			{
				InnerAction.Reset();
				// A loop that takes no time waits for the next frame.
				if (left >= dt)
					return -1;
				dt = left;
				left = InnerAction.Step(dt);
			}
			return -1;
		}
	}
}

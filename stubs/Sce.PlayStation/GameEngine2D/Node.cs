// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class Node
	{
		private readonly List<Node> children = new List<Node>();
		private int order;
		internal bool Running, Paused, Left;

		public string Name { get; set; }
		public Node Parent { get; private set; }
		public Vector2 Position { get; set; }
		public Vector2 Scale { get; set; } = Vector2.One;
		// Unit vector (cos, sin) of the angle.
		public Vector2 Rotation { get; set; } = Vector2.UnitX;
		// Local point about which Rotation and Scale apply.
		public Vector2 Pivot { get; set; }
		public bool Visible { get; set; } = true;
		public bool SchedulerPaused { get { return Paused; } }
		public event Action AdHocDraw;

		public List<Node> Children { get { lock (children) return new List<Node>(children); } }

		public void AddChild(Node child, int order = 0)
		{
			child.Parent?.RemoveChild(child, false);
			lock (children)
			{
				int i = children.Count;
				while (i > 0 && children[i - 1].order > order)
					i--;
				child.order = order;
				child.Parent = this;
				children.Insert(i, child);
			}
			if (Running)
				child.Enter();
		}

		public void RemoveChild(Node child, bool cleanup)
		{
			if (child == null)
				return;
			lock (children)
			{
				if (!children.Remove(child))
					return;
				child.Parent = null;
			}
			if (child.Running)
				child.Exit();
			if (cleanup)
				child.Cleanup();
		}

		public void RemoveAllChildren(bool destroyRenderables)
		{
			foreach (Node c in Children)
				RemoveChild(c, destroyRenderables);
		}

		public virtual void OnEnter() { }
		public virtual void OnExit() { }

		internal void Enter()
		{
			Running = true;
			Left = false;
			OnEnter();
			foreach (Node c in Children)
				c.Enter();
		}

		internal void Exit()
		{
			OnExit();
			Running = false;
			Left = true;
			foreach (Node c in Children)
				if (c.Running)
					c.Exit();
		}

		// Stops the actions and scheduled functions of this node and of its subtree.
		public void Cleanup()
		{
			Scheduler.Instance.RemoveNode(this);
			ActionManager.Instance.RemoveNode(this);
			foreach (Node c in Children)
				c.Cleanup();
		}

		// Resources are disposed by the game's own OnExit; leaving a scene stops every node of it.
		public void RegisterDisposeOnExitRecursive() { }

		// A node that has left the running scene runs nothing: what it schedules or runs then (e.g. from the game's solver task) is dropped.
		public void Schedule(Action<float> fn, int priority = 0) { ScheduleInterval(fn, 0, priority); }
		public void ScheduleInterval(Action<float> fn, float interval, int priority = 0)
		{
			if (!Left)
				Scheduler.Instance.Schedule(this, fn, interval, false, priority);
		}
		public void Unschedule(Action<float> fn) { Scheduler.Instance.Unschedule(this, fn); }
		public void PauseSchedulerAndActions() { Paused = true; }
		public void ResumeSchedulerAndActions() { Paused = false; }

		public void RunAction(ActionBase action)
		{
			if (!Left)
				ActionManager.Instance.Add(this, action);
		}
		public ActionBase GetActionByTag(int tag) { return ActionManager.Instance.Find(this, tag); }
		public void StopActionByTag(int tag) { ActionManager.Instance.Stop(ActionManager.Instance.Find(this, tag)); }

		internal Vector2 LocalToParent(Vector2 p)
		{
			Vector2 v = (p - Pivot) * Scale, r = Rotation;
			return Position + Pivot + new Vector2(r.X * v.X - r.Y * v.Y, r.Y * v.X + r.X * v.Y);
		}

		internal Vector2 ParentToLocal(Vector2 q)
		{
			Vector2 v = q - Position - Pivot, r = Rotation;
			return new Vector2(r.X * v.X + r.Y * v.Y, r.X * v.Y - r.Y * v.X) / Scale + Pivot;
		}

		internal Vector2 LocalToWorld(Vector2 p)
		{
			for (Node n = this; n != null; n = n.Parent)
				p = n.LocalToParent(p);
			return p;
		}

		internal Vector2 WorldToLocal(Vector2 p)
		{
			return Parent == null ? ParentToLocal(p) : ParentToLocal(Parent.WorldToLocal(p));
		}

		internal Matrix4 LocalMatrix()
		{
			Matrix4 r = Matrix4.Identity;
			r.M11 = Rotation.X; r.M12 = -Rotation.Y; r.M21 = Rotation.Y; r.M22 = Rotation.X;
			return Matrix4.Translation(Position.X + Pivot.X, Position.Y + Pivot.Y, 0) * r
				* Matrix4.Scale(Scale.X, Scale.Y, 1) * Matrix4.Translation(-Pivot.X, -Pivot.Y, 0);
		}

		/// <summary>
		/// Every node draws nothing here, so Render only walks the tree and pushes and pops
		/// matrices, whereas the library's sprites and labels draw their quads.
		/// </summary>
		internal virtual void Draw() { }

		internal void Render(DrawContext gl)
		{
			if (!Visible)
				return;
			gl.ModelMatrix.Push();
			gl.ModelMatrix.Mul(LocalMatrix());
			Draw();
			AdHocDraw?.Invoke();
			foreach (Node c in Children)
				c.Render(gl);
			gl.ModelMatrix.Pop();
		}

		/// <summary>
		/// Not a library member: this feeds the typed look command with each visible label and
		/// sprite and its screen position.
		/// </summary>
		internal void Look(TextWriter w, Camera2D cam)
		{
			if (!Visible)
				return;
			Vector2 s = cam.WorldToScreen(LocalToWorld(Vector2.Zero));
			string at = " at (" + (int)Math.Round(s.X) + "," + (int)Math.Round(s.Y) + ")";
			if (this is Label l)
				w.WriteLine("  Label \"" + l.Text + "\"" + at);
			else if (this is SpriteBase sp && sp.TextureInfo != null)
				w.WriteLine("  " + GetType().Name + " " + Path.GetFileName(sp.TextureInfo.Texture.FileName)
					+ (this is SpriteTile t ? " tile (" + t.TileIndex2D.X + "," + t.TileIndex2D.Y + ")" : "") + at);
			foreach (Node c in Children)
				c.Look(w, cam);
		}
	}

	public class Camera2D
	{
		private Vector2 center = new Vector2(480, 272), half = new Vector2(480, 272);

		public void SetViewFromHeightAndCenter(float height, Vector2 center)
		{
			this.center = center;
			half = new Vector2(height * 960f / 544f, height) / 2;
		}

		// -1..1 on both axes (y up) onto the view.
		public Vector2 NormalizedToWorld(Vector2 p) { return center + p * half; }

		internal Vector2 WorldToScreen(Vector2 p)
		{
			// With the default camera (center 480,272, half 480,272), world (0,0) gives n =
			// (-1,-1) and screen (0,544), so screen y grows downward.
			Vector2 n = (p - center) / half;
			return new Vector2((n.X + 1) * 480, (1 - n.Y) * 272);
		}

		internal Matrix4 Projection()
		{
			return Matrix4.Ortho(center.X - half.X, center.X + half.X, center.Y - half.Y, center.Y + half.Y, -1, 1);
		}
	}

	public class Scene : Node
	{
		public Camera2D Camera { get; } = new Camera2D();
	}

	public class Director
	{
		private readonly Stopwatch clock = new Stopwatch();
		private Scene scene;

		public static Director Instance { get; private set; }
		public DrawContext GL { get; private set; }

		// A new start (a test's next run of Main): the scene a former Director ran leaves first.
		public static void Initialize(uint sprites, uint drawHelpers, GraphicsContext context)
		{
			if (Instance != null && Instance.scene != null)
				Instance.ReplaceScene(new Scene());
			Instance = new Director();
			Instance.GL = new DrawContext(context);
		}

		public void RunWithScene(Scene scene, bool manualLoop) { ReplaceScene(scene); }

		// The old scene leaves (OnExit, its functions and actions stop); the new one enters.
		public void ReplaceScene(Scene next)
		{
			Scene old = scene;
			scene = next;
			if (old != null)
			{
				if (old.Running)
					old.Exit();
				old.Cleanup();
			}
			next.Enter();
		}

		public void Update()
		{
			float dt = clock.IsRunning ? Math.Min((float)clock.Elapsed.TotalSeconds, 0.1f) : 0;
			clock.Restart();
			Scheduler.Instance.Update(dt);
			ActionManager.Instance.Update(dt);
		}

		public void Render()
		{
			if (scene == null)
				return;
			GL.Camera = scene.Camera;
			GL.ModelMatrix.SetIdentity();
			scene.Render(GL);
		}

		public void PostSwap() { }

		internal static void PrintLook()
		{
			Scene s = Instance?.scene;
			if (s == null)
				return;
			Console.Out.WriteLine("game scene: " + s.GetType().Name);
			s.Look(Console.Out, s.Camera);
		}
	}
}

// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	public static class UISystem
	{
		private static readonly object sync = new object();
		private static readonly List<Scene> scenes = new List<Scene>();
		private static readonly List<Dialog> dialogs = new List<Dialog>();
		private static readonly List<Effect> effects = new List<Effect>();
		private static readonly Dictionary<int, Button> pressed = new Dictionary<int, Button>();
		private static readonly Stopwatch clock = new Stopwatch();
		private static bool initialized;

		public static Transition ScenePushTransition { get; set; }
		public static Transition ScenePopTransition { get; set; }

		public static Scene CurrentScene
		{
			get { lock (sync) return scenes.Count == 0 ? null : scenes[scenes.Count - 1]; }
		}

		public static void Initialize(GraphicsContext graphics, float pixelDensity)
		{
			lock (sync)
			{
				scenes.Clear();
				dialogs.Clear();
				effects.Clear();
				pressed.Clear();
			}
			ScenePushTransition = null;
			ScenePopTransition = null;
			clock.Reset();
			initialized = true;
		}

		public static void Update(List<TouchData> touches)
		{
			float elapsed = clock.IsRunning ? Math.Min((float)clock.Elapsed.TotalMilliseconds, 100f) : 0f;
			clock.Restart();
			Scene scene = CurrentScene;
			if (scene != null)
			{
				scene.Update(elapsed);
			}
			foreach (Dialog dialog in Snapshot(dialogs))
			{
				dialog.UpdateTree(elapsed);
			}
			foreach (Effect effect in Snapshot(effects))
			{
				effect.Elapsed += elapsed;
				if (effect.Elapsed >= effect.Duration)
				{
					Finish(effect);
				}
			}
			if (touches != null)
			{
				foreach (TouchData touch in touches.ToArray())
				{
					Dispatch(touch);
				}
			}
		}

		/// <summary>
		/// Draws nothing, whereas the SDK's UISystem.Render draws the current scene and its
		/// dialogs.
		/// </summary>
		public static void Render()
		{
		}

		public static void SetScene(Scene scene)
		{
			SetScene(scene, null);
		}

		/// <summary>
		/// The transition is ignored: the scene replaces the whole stack at once, and a "screen:"
		/// line is written to the console instead of the SDK's animated change.
		/// </summary>
		public static void SetScene(Scene scene, Transition transition)
		{
			scene.RaiseShowing();
			lock (sync)
			{
				scenes.Clear();
				scenes.Add(scene);
			}
			Console.WriteLine("screen: " + scene.GetType().Name);
			scene.RaiseShown();
		}

		public static void PushScene(Scene scene)
		{
			scene.RaiseShowing();
			lock (sync) scenes.Add(scene);
			Console.WriteLine("screen: " + scene.GetType().Name);
			scene.RaiseShown();
		}

		public static void PopScene()
		{
			Scene scene;
			lock (sync)
			{
				if (scenes.Count < 2)
				{
					return;
				}
				scenes.RemoveAt(scenes.Count - 1);
				scene = scenes[scenes.Count - 1];
			}
			scene.RaiseShowing();
			Console.WriteLine("screen: " + scene.GetType().Name);
			scene.RaiseShown();
		}

		internal static void OpenDialog(Dialog dialog)
		{
			lock (sync)
			{
				dialogs.Remove(dialog);
				dialogs.Add(dialog);
			}
			Console.WriteLine("dialog: " + dialog.GetType().Name + " shown");
		}

		internal static bool IsOpen(Dialog dialog)
		{
			lock (sync) return dialogs.Contains(dialog);
		}

		internal static void CloseDialog(Dialog dialog)
		{
			bool removed;
			lock (sync) removed = dialogs.Remove(dialog);
			if (removed)
			{
				Console.WriteLine("dialog: " + dialog.GetType().Name + " hidden");
			}
		}

		// A new effect on a widget replaces the one running on it; one without duration ends at once.
		internal static void StartEffect(Effect effect)
		{
			lock (sync)
			{
				effects.RemoveAll(e => e == effect || (e.Widget != null && e.Widget == effect.Widget));
			}
			effect.Elapsed = 0;
			effect.OnStart();
			if (effect.Duration <= 0)
			{
				Finish(effect);
				return;
			}
			lock (sync) effects.Add(effect);
		}

		private static void Finish(Effect effect)
		{
			lock (sync) effects.Remove(effect);
			effect.OnEnd();
			Action done = effect.Done;
			effect.Done = null;
			if (done != null)
			{
				done();
			}
		}

		private static T[] Snapshot<T>(List<T> list)
		{
			lock (sync) return list.ToArray();
		}

		// Touches go to the top layer: the newest open dialog (modal), else the current scene.
		private static void Dispatch(TouchData touch)
		{
			// Touches come as -0.5..0.5, so for example X = 0 gives 480 pixels and Y = -0.5 gives
			// 0. A button acts only if the same touch goes down and up on it.
			float x = (touch.X + 0.5f) * 960f, y = (touch.Y + 0.5f) * 544f;
			Widget layer;
			lock (sync)
			{
				layer = dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : (scenes.Count > 0 ? scenes[scenes.Count - 1].RootWidget : null);
			}
			Widget hit = layer == null ? null : (layer.HitTest(x, y, true) ?? layer.HitTest(x, y, false));
			TouchEventArgs args = new TouchEventArgs();
			if (hit != null)
			{
				hit.OnTouch(args);
			}
			Button button;
			if (touch.Status == TouchStatus.Down)
			{
				pressed[touch.ID] = hit as Button;
			}
			else if (touch.Status == TouchStatus.Up || touch.Status == TouchStatus.Canceled)
			{
				if (pressed.TryGetValue(touch.ID, out button) && button != null && button == hit && touch.Status == TouchStatus.Up)
				{
					pressed.Remove(touch.ID);
					button.OnButtonAction(args);
				}
				pressed.Remove(touch.ID);
			}
		}

		// The typed `look` command: the UI scene and each open dialog, one visible widget a line.
		internal static void PrintLook()
		{
			Scene scene = CurrentScene;
			if (!initialized || scene == null)
			{
				return;
			}
			Console.WriteLine("ui scene: " + scene.GetType().Name);
			foreach (Widget widget in scene.RootWidget.Children)
			{
				widget.PrintTree(1);
			}
			foreach (Dialog dialog in Snapshot(dialogs))
			{
				Console.Write("dialog: ");
				dialog.PrintTree(0);
			}
		}
	}
}

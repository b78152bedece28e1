// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.HighLevel.UI
{
	public class Widget
	{
		private readonly List<Widget> children = new List<Widget>();

		public string Name { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		private PivotType pivotType;

		// Changing the pivot keeps the widget where it is: X and Y move to the new pivot point.
		public PivotType PivotType
		{
			get { return pivotType; }
			set
			{
				float fx = PivotFraction(true), fy = PivotFraction(false);
				pivotType = value;
				X += (PivotFraction(true) - fx) * Width;
				Y += (PivotFraction(false) - fy) * Height;
			}
		}
		public Anchors Anchors { get; set; }
		public bool Visible { get; set; } = true;
		public bool Enabled { get; set; } = true;
		public bool TouchResponse { get; set; } = true;
		public bool PriorityHit { get; set; }
		public Widget Parent { get; private set; }
		public event EventHandler<TouchEventArgs> TouchEventReceived;

		public IEnumerable<Widget> Children
		{
			get { lock (children) return children.ToArray(); }
		}

		public void SetPosition(float x, float y)
		{
			X = x;
			Y = y;
		}

		public void SetSize(float width, float height)
		{
			Width = width;
			Height = height;
		}

		public void AddChildLast(Widget child)
		{
			if (child.Parent != null)
			{
				child.Parent.RemoveChild(child);
			}
			lock (children) children.Add(child);
			child.Parent = this;
		}

		public void RemoveChild(Widget child)
		{
			bool removed;
			lock (children) removed = children.Remove(child);
			if (removed)
			{
				child.Parent = null;
			}
		}

		protected virtual void OnUpdate(float elapsedTime)
		{
		}

		internal void UpdateTree(float elapsedTime)
		{
			OnUpdate(elapsedTime);
			foreach (Widget child in Children)
			{
				child.UpdateTree(elapsedTime);
			}
		}

		// Top-left corner on the screen, in pixels: X, Y place the pivot point inside the parent.
		internal float Left
		{
			get { return (Parent == null ? 0 : Parent.Left) + X - PivotFraction(true) * Width; }
		}

		internal float Top
		{
			get { return (Parent == null ? 0 : Parent.Top) + Y - PivotFraction(false) * Height; }
		}

		private float PivotFraction(bool horizontal)
		{
			switch (PivotType)
			{
				case PivotType.TopCenter: return horizontal ? 0.5f : 0f;
				case PivotType.MiddleLeft: return horizontal ? 0f : 0.5f;
				case PivotType.MiddleCenter: return 0.5f;
				default: return 0f;
			}
		}

		internal bool Contains(float x, float y)
		{
			float left = Left, top = Top;
			return x >= left && y >= top && x < left + Width && y < top + Height;
		}

		// The topmost visible, enabled, touch-responding widget of this subtree under (x, y).
		internal Widget HitTest(float x, float y, bool priorityOnly)
		{
			if (!Visible || !Enabled)
			{
				return null;
			}
			Widget[] list;
			lock (children) list = children.ToArray();
			for (int i = list.Length - 1; i >= 0; i--)
			{
				Widget hit = list[i].HitTest(x, y, priorityOnly);
				if (hit != null)
				{
					return hit;
				}
			}
			bool candidate = TouchResponse && Parent != null && (!priorityOnly || PriorityHit);
			return candidate && Contains(x, y) ? this : null;
		}

		internal virtual void OnTouch(TouchEventArgs e)
		{
			if (TouchEventReceived != null)
			{
				TouchEventReceived(this, e);
			}
		}

		internal virtual string Describe()
		{
			return null;
		}

		internal void PrintTree(int depth)
		{
			if (!Visible)
			{
				return;
			}
			string extra = Describe();
			Console.WriteLine("{0}{1} {2} [{3:0},{4:0} {5:0}x{6:0}]{7}{8}", new string(' ', depth * 2), GetType().Name,
				string.IsNullOrEmpty(Name) ? "-" : Name, Left, Top, Width, Height, Enabled ? "" : " (disabled)",
				extra == null ? "" : " " + extra);
			foreach (Widget child in Children)
			{
				child.PrintTree(depth + 1);
			}
		}

		internal static string FileOf(ImageAsset image)
		{
			return image == null ? null : Path.GetFileName(image.FileName);
		}
	}

	public class Label : Widget
	{
		public string Text { get; set; }
		public UIFont Font { get; set; }
		public UIColor TextColor { get; set; }
		public UIColor BackgroundColor { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public LineBreak LineBreak { get; set; }
		public float LineGap { get; set; }
		public TextShadowSettings TextShadow { get; set; }

		public Label()
		{
			TouchResponse = false;
		}

		internal override string Describe()
		{
			return "\"" + (Text ?? "").Replace("\n", "\\n") + "\"";
		}
	}

	public class ImageBox : Widget
	{
		public ImageAsset Image { get; set; }
		public ImageRect CropArea { get; set; }

		public ImageBox()
		{
			TouchResponse = false;
		}

		internal override string Describe()
		{
			return FileOf(Image);
		}
	}

	public class Button : Widget
	{
		public ButtonStyle Style { get; set; }
		public CustomButtonImageSettings CustomImage { get; set; }
		public ImageAsset IconImage { get; set; }
		public UIColor BackgroundFilterColor { get; set; }
		public event EventHandler<TouchEventArgs> ButtonAction;

		internal void OnButtonAction(TouchEventArgs e)
		{
			if (ButtonAction != null)
			{
				ButtonAction(this, e);
			}
		}

		internal override string Describe()
		{
			return FileOf(CustomImage == null ? null : CustomImage.BackgroundNormalImage) ?? FileOf(IconImage);
		}
	}

	public class Scene
	{
		public Widget RootWidget { get; private set; }
		public float DesignWidth { get; set; }
		public float DesignHeight { get; set; }
		public event EventHandler Showing;
		public event EventHandler Shown;

		public Scene()
		{
			RootWidget = new Widget();
			RootWidget.SetSize(960, 544);
			DesignWidth = 960;
			DesignHeight = 544;
		}

		protected virtual void OnUpdate(float elapsedTime)
		{
		}

		internal void Update(float elapsedTime)
		{
			OnUpdate(elapsedTime);
			RootWidget.UpdateTree(elapsedTime);
		}

		internal void RaiseShowing()
		{
			if (Showing != null)
			{
				Showing(this, EventArgs.Empty);
			}
		}

		internal void RaiseShown()
		{
			if (Shown != null)
			{
				Shown(this, EventArgs.Empty);
			}
		}
	}

	public class Dialog : Widget
	{
		private bool hiding;

		public Effect ShowEffect { get; set; }
		public Effect HideEffect { get; set; }
		public DialogBackgroundStyle BackgroundStyle { get; set; }
		public ImageAsset CustomBackgroundImage { get; set; }
		public NinePatchMargin CustomBackgroundNinePatchMargin { get; set; }
		public UIColor CustomBackgroundColor { get; set; }

		public Dialog(Effect showEffect, Effect hideEffect)
		{
			ShowEffect = showEffect;
			HideEffect = hideEffect;
			SetSize(960, 544);
		}

		// Opens the dialog as a modal layer, centred on the 960x544 screen.
		public void Show()
		{
			hiding = false;
			X += (960 - Width) / 2 - Left;
			Y += (544 - Height) / 2 - Top;
			Visible = true;
			UISystem.OpenDialog(this);
			if (ShowEffect != null)
			{
				ShowEffect.Widget = this;
				ShowEffect.Start();
			}
		}

		public void Hide()
		{
			if (hiding || !UISystem.IsOpen(this))
			{
				return;
			}
			hiding = true;
			if (HideEffect == null)
			{
				UISystem.CloseDialog(this);
				return;
			}
			HideEffect.Widget = this;
			HideEffect.Done = () => UISystem.CloseDialog(this);
			HideEffect.Start();
		}

		internal override string Describe()
		{
			return FileOf(CustomBackgroundImage);
		}
	}
}

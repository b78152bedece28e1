// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
// Effects reach their end state at once (slide-in, bunjee jump, tilt drop) or when their time is over (slide-out).
using System;

namespace Sce.PlayStation.HighLevel.UI
{
	public abstract class Effect
	{
		internal float Duration, Elapsed;
		internal Action Done;

		public Widget Widget { get; set; }

		public void Start()
		{
			UISystem.StartEffect(this);
		}

		internal virtual void OnStart()
		{
		}

		internal virtual void OnEnd()
		{
		}
	}

	public class SlideInEffect : Effect
	{
		public FourWayDirection MoveDirection { get; set; }

		public SlideInEffect()
		{
		}

		/// <summary>
		/// The elapsedTime and interpolator arguments are ignored here. The SDK effect moves the
		/// widget in over that time along the interpolator's curve.
		/// </summary>
		public SlideInEffect(Widget widget, float elapsedTime, FourWayDirection moveDirection, SlideInEffectInterpolator interpolator)
		{
			Widget = widget;
			MoveDirection = moveDirection;
		}

		public static SlideInEffect CreateAndStart(Widget widget, float elapsedTime, FourWayDirection moveDirection, SlideInEffectInterpolator interpolator)
		{
			SlideInEffect effect = new SlideInEffect(widget, elapsedTime, moveDirection, interpolator);
			effect.Start();
			return effect;
		}

		internal override void OnStart()
		{
			if (Widget != null)
			{
				Widget.Visible = true;
			}
		}
	}

	public class SlideOutEffect : Effect
	{
		public static SlideOutEffect CreateAndStart(Widget widget, float elapsedTime, FourWayDirection moveDirection, SlideOutEffectInterpolator interpolator)
		{
			SlideOutEffect effect = new SlideOutEffect();
			effect.Widget = widget;
			effect.Duration = elapsedTime;
			effect.Start();
			return effect;
		}

		internal override void OnEnd()
		{
			if (Widget != null)
			{
				Widget.Visible = false;
			}
		}
	}

	public class TiltDropEffect : Effect
	{
		internal override void OnEnd()
		{
			if (Widget != null)
			{
				Widget.Visible = false;
			}
		}
	}

	public class BunjeeJumpEffect : Effect
	{
		internal override void OnStart()
		{
			if (Widget != null)
			{
				Widget.Visible = true;
			}
		}
	}

	// Scene transitions: the stand-in swaps scenes at once.
	public abstract class Transition
	{
	}

	public class CrossFadeTransition : Transition
	{
		public bool NextSceneFront { get; set; }

		/// <summary>
		/// The time and interpolator arguments are ignored in this stub. The SDK fades between the
		/// scenes over that time.
		/// </summary>
		public CrossFadeTransition(float time, CrossFadeTransitionInterpolator interpolator)
		{
		}
	}

	public class PushTransition : Transition
	{
		public PushTransition(float time, FourWayDirection moveDirection, PushTransitionInterpolator interpolator)
		{
		}
	}
}

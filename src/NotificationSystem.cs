/*
 * Shows a pop-up panel (background, icon and text labels) that this widget builds, attaches to the
 * current scene's root widget and slides in from above. After a set amount of accumulated update
 * time it slides the panel back out and detaches it. AwardAchievement only records unlocks in the
 * global flag array and in the public list; showing a panel is a separate call to
 * DisplayAchievement or CreateNotification. Both display methods store the current scene and reset
 * the timer, and OnUpdate and RemoveNotification later detach the widget from that stored scene,
 * so a display call must come first.
 */
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	/// <summary>
	/// Handles the display of notifications
	/// </summary>
	public class NotificationSystem : Widget
	{
		// Features
		ImageBox notificationBackground;
		ImageBox notificationIcon;
		Label notificationHeader;
		Label notificationMessage;
		
		// Scene
		Scene currScene;
		
		// Timer
		float displayedTime;
		
		// The current notification
		public List<AchievementIDs> achievementsUnlocked;
		
		/// <summary>
		/// Notification System constructor
		/// </summary>
		public NotificationSystem ()
		{
			// Starts empty; AwardAchievement appends an ID only on its first unlock, so the list
			// never holds duplicates.
			achievementsUnlocked = new List<AchievementIDs>();
		}
		
		/// <summary>
		/// Awards the Achievement.
		/// </summary>
		/// <param name='achievementAwarded'>
		/// Achievement awarded.
		/// </param>
		public void AwardAchievement ( AchievementIDs achievementAwarded )
		{
			// The global flag array is indexed by the enum's integer value; awarding an ID that is
			// already unlocked changes neither the flag nor the list.
			if (!Globals.achievements.achievementsUnlocked[(int)achievementAwarded])
			{
				Globals.achievements.achievementsUnlocked[(int)achievementAwarded] = true;
				
				// Nothing in this class reads the list back; it only records IDs unlocked since
				// construction.
				achievementsUnlocked.Add (achievementAwarded);
			}
		}
		
		/// <summary>
		/// Display the achievement.
		/// </summary>
		/// <param name='achievementToDisplay'>
		/// Achievement to display.
		/// </param>
		public void DisplayAchievement ( AchievementIDs achievementToDisplay )
		{
			// The scene is stored so that OnUpdate and RemoveNotification detach the widget from
			// the scene it was added to, even if the current scene changes later.
			currScene = UISystem.CurrentScene;
			
			PivotType = PivotType.TopCenter;		
			// With a TopCenter pivot, (283, 10) is the top-middle point of the 377x95 panel.
			SetPosition (283.0f, 10.0f);
			SetSize (377.0f, 95.0f);
			Anchors = Anchors.None;
			Visible = true;


			notificationBackground = new ImageBox ();
			notificationBackground.Name = "NotificationBackground";
			notificationBackground.Image = new ImageAsset ("/Application/assets/UI/Achievements/achievement-popup.png");
			notificationBackground.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.TopCenter;
			// Width / 2 is 188.5, so the background's top-center pivot sits at the panel's
			// horizontal middle and the 377x95 image exactly covers the panel.
			notificationBackground.SetPosition (( Width / 2), 0.0f);
			notificationBackground.SetSize (377.0f, 95.0f);
			notificationBackground.Anchors = Anchors.None;
			notificationBackground.Visible = true;
			
			notificationIcon = new ImageBox ();
			notificationIcon.Name = "NotificationIcon";
			notificationIcon.Image = Achievements.GetAchievementIcon((int)achievementToDisplay, achievementToDisplay);
			notificationIcon.PivotType = PivotType.MiddleCenter;
			// The icon is centred 85 units in and at 95 / 2 - 10 = 37.5 down, so it sits slightly
			// above the panel's vertical middle.
			notificationIcon.SetPosition (85.0f, (Height / 2) - 10.0f);
			notificationIcon.SetSize (70.0f, 70.0f);
			notificationIcon.Anchors = Anchors.None;
			notificationIcon.Visible = true;
			
			notificationHeader = new Label ();
			notificationHeader.Name = "NotificationHeader";
			notificationHeader.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			notificationHeader.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
			// The centre is at 188.5 + 25 = 213.5 across and 47.5 - 22 = 25.5 down, which is 22
			// units above the message label set below at 47.5.
			notificationHeader.SetPosition ((Width / 2 + 25), (Height / 2 - 22));
			notificationHeader.SetSize (200.0f, 40.0f);
			notificationHeader.Anchors = Anchors.None;
			notificationHeader.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 28, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			notificationHeader.TextColor = new UIColor (0.4f, 0.4f, 0.4f, 1.0f);
			notificationHeader.HorizontalAlignment = HorizontalAlignment.Left;
			notificationHeader.Text = "New Achievement";
			
			notificationMessage = new Label ();
			notificationMessage.Name = "NotificationMessage";
			notificationMessage.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			notificationMessage.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
			notificationMessage.SetPosition ((Width / 2 + 25), (Height / 2));
			notificationMessage.SetSize (200.0f, 40.0f);
			notificationMessage.Anchors = Anchors.None;
			notificationMessage.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 28, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			notificationMessage.TextColor = new UIColor (0.0f, 0.0f, 0.0f, 1.0f);
			notificationMessage.HorizontalAlignment = HorizontalAlignment.Left;
			notificationMessage.Text = Achievements.GetAchievementHeader(achievementToDisplay);
			
			// Widget heirarchy
			AddChildLast (notificationBackground);
			// The background is added first, so the icon and labels follow it in the child order.
			AddChildLast (notificationIcon);
			AddChildLast (notificationHeader);
			AddChildLast (notificationMessage);			
			
			// The panel only becomes part of the scene here; until then, setting up its children
			// has no visible effect.
			currScene.RootWidget.AddChildLast (this);
			
			// Slide in
			SlideInEffect.CreateAndStart(this, 400.0f, FourWayDirection.Down, SlideInEffectInterpolator.EaseOutQuad);
			
			// Resetting the timer restarts the slide-out and removal countdown that OnUpdate runs
			// for each new pop-up.
			displayedTime = 0.0f;
		}
		
		/// <summary>
		/// Display custom notification
		/// </summary>
		/// <param name='imageFilename'>
		/// Image asset for notification
		/// </param>
		/// <param name='text'>
		/// Text for notification
		/// </param>
		public void CreateNotification (string imageFilename, string text, Vector2 position)
		{
			// Unlike DisplayAchievement, this uses a caller-given position, loads the icon by file
			// name and adds no header label, so notificationHeader keeps its earlier value, or
			// null if DisplayAchievement never ran.
			currScene = UISystem.CurrentScene;
			
			PivotType = PivotType.TopCenter;		
			SetPosition (position.X, position.Y);
			SetSize (377.0f, 95.0f);
			Anchors = Anchors.None;
			Visible = true;

			notificationBackground = new ImageBox ();
			notificationBackground.Name = "NotificationBackground";
			notificationBackground.Image = new ImageAsset ("/Application/assets/UI/Achievements/achievement-popup.png");
			notificationBackground.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.TopCenter;
			notificationBackground.SetPosition (( Width / 2), 0.0f);
			notificationBackground.SetSize (377.0f, 95.0f);
			notificationBackground.Anchors = Anchors.None;
			notificationBackground.Visible = true;
			
			notificationIcon = new ImageBox ();
			notificationIcon.Name = "NotificationIcon";
			// The file name is appended to the achievements asset folder, so the caller passes
			// only the name inside that folder.
			notificationIcon.Image = new ImageAsset ("/Application/assets/UI/Achievements/" + imageFilename);
			notificationIcon.PivotType = PivotType.MiddleCenter;
			notificationIcon.SetPosition (85.0f, (Height / 2) - 10.0f);
			notificationIcon.SetSize (70.0f, 70.0f);
			notificationIcon.Anchors = Anchors.None;
			notificationIcon.Visible = true;
			
			notificationMessage = new Label ();
			notificationMessage.Name = "NotificationMessage";
			notificationMessage.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			notificationMessage.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
			// The label is centred at 47.5 - 10 = 37.5 down and is 80 tall, and with word wrapping
			// and centred text a longer message can span two lines inside the panel.
			notificationMessage.SetPosition ((Width / 2 + 25), (Height / 2)- 10);
			notificationMessage.SetSize (200.0f, 80.0f);
			notificationMessage.Anchors = Anchors.None;
			notificationMessage.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 24, Sce.PlayStation.Core.Imaging.FontStyle.Bold);
			notificationMessage.TextColor = new UIColor (0.0f, 0.0f, 0.0f, 1.0f);
			notificationMessage.HorizontalAlignment = HorizontalAlignment.Center;
			notificationMessage.Text = text;
			
			// Widget heirarchy
			AddChildLast (notificationBackground);
			AddChildLast (notificationIcon);
			AddChildLast (notificationMessage);			
			
			currScene.RootWidget.AddChildLast (this);
			
			// Slide in
			SlideInEffect.CreateAndStart(this, 400.0f, FourWayDirection.Down, SlideInEffectInterpolator.EaseOutQuad);
			
			displayedTime = 0.0f;
		}
		
		/// <summary>
		/// Remove the notification from the scene
		/// </summary>
		public void RemoveNotification ()
		{				
			// The widget is detached from the scene stored by the last display call.
			currScene.RootWidget.RemoveChild (this);
		}
		
		/// <summary>
		/// Raises the update event.
		/// </summary>
		/// <param name='elapsedTime'>
		/// Elapsed time.
		/// </param>
		protected override void OnUpdate (float elapsedTime)
		{
			// Base update runs first so the widget's own update processing happens before the
			// timer logic.
			base.OnUpdate(elapsedTime);
			
			if (Visible)
			{
				displayedTime += elapsedTime;
				
				// The second test is true only on the frame where the total first reaches 2000, so
				// the slide-out starts once; for example, 1990 plus a step of 16 gives 2006, and
				// the earlier total of 1990 is still below 2000.
				if (displayedTime >= 2000.0f && displayedTime - elapsedTime < 2000.0f)
				{
					SlideOutEffect.CreateAndStart(this, 400.0f, FourWayDirection.Up, SlideOutEffectInterpolator.Linear);
				}

				// Removal waits 500 past the slide-out start, which is longer than the 400 slide
				// duration, so the panel finishes moving before it is taken down.
				if (displayedTime >= (2000.0f + 500))
				{					
					// Remove notification from the scene
					RemoveChild(notificationMessage);
					// The header exists only after DisplayAchievement has run, so panels shown
					// only through CreateNotification skip it.
					if (notificationHeader != null)
						RemoveChild(notificationHeader);
					RemoveChild(notificationIcon);
					RemoveChild(notificationBackground);
					// Hiding the widget stops this block from running again, so removal happens
					// once.
					Visible = false;
					
					currScene.RootWidget.RemoveChild (this);
				}
			}
		}
	}
}

/*
 * Builds a full-screen credits dialog that lists four roles with a credited name under each, plus
 * a web address and a close button. The constructor first sizes the dialog through
 * InitializeWidget, then prepares a click sound and builds every child widget in code. It sets the
 * custom background and the show and hide effects, and wires the close button. Pressing the close
 * button plays the click and calls Hide, which runs the hide effect. The stored layout orientation
 * is written by SetWidgetLayout and read back by the onShowing and onShown handlers.
 */
using System;

using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core;

namespace Underline
{
[global::System.Reflection.ObfuscationAttribute(Exclude=true)]
public class CreditsPopup : Dialog
{
	/// <summary>
	/// Heading labels are drawn in grey and the credited-name labels in white; both kinds use the
	/// same font and size.
	/// </summary>
	private Sce.PlayStation.HighLevel.UI.Label codeHeader;
	private Sce.PlayStation.HighLevel.UI.Label artHeader;
	private Sce.PlayStation.HighLevel.UI.Label musicHeader;
	private Sce.PlayStation.HighLevel.UI.Label sfxHeader;
	private Sce.PlayStation.HighLevel.UI.Label codeText;
	private Sce.PlayStation.HighLevel.UI.Label artText;
	private Sce.PlayStation.HighLevel.UI.Label musicText;
	private Sce.PlayStation.HighLevel.UI.Label sfxText;
	private Sce.PlayStation.HighLevel.UI.Label website;
	private Sce.PlayStation.HighLevel.UI.Button CloseBtn;

	/// <summary>
	/// Click player for the close button, created once per popup instance in the constructor.
	/// </summary>
	SoundPlayer sound;
	
	public CreditsPopup () : 
			base(null, null)
{
		// Runs first so that the dialog's own position and size (0,0 and 960x544 in the horizontal
		// layout) are set before any children are placed inside it.
		InitializeWidget();
		
		var clickSound = new Sound("/Application/assets/Sounds/button-click.wav");
		sound = clickSound.CreatePlayer();
		// The volume is read once here, so a change to the sound-effects setting reaches only
		// popups created afterwards.
		sound.Volume = Globals.gameSettings.SfxVolume;
		
		
	// The button is only created here; its images are set further down, and its pivot, position
	// and size after the children are added.
	this.CloseBtn = new Sce.PlayStation.HighLevel.UI.Button();
	this.CloseBtn.Name = "CloseBtn";


	this.codeHeader = new Sce.PlayStation.HighLevel.UI.Label ();
	this.codeHeader.Name = "codeHeader";
	// The equal RGB channels at about two-thirds give a mid grey that sets the headings apart from
	// the white names below them.
	this.codeHeader.TextColor = new UIColor (0.6666667f, 0.6666667f, 0.6666667f, 1.0f);
	// Each label constructs its own UIFont from the same file at size 38, rather than sharing one
	// instance.
	this.codeHeader.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.codeHeader.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.codeHeader.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.codeHeader.Text = "Code & Concept";
	// With a MiddleCenter pivot, SetPosition places the label's centre. For example, this 450x300
	// box centred at (300,240) spans x 75 to 525 and y 90 to 390.
	this.codeHeader.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	// The credits use two columns centred at x 300 and 660, with headings at y 240 and 340 and
	// each name 40 pixels below its heading.
	this.codeHeader.SetPosition (300.0f, 240.0f);
	this.codeHeader.SetSize (450.0f, 300.0f);
	this.codeHeader.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.codeHeader.Visible = true;
	this.artHeader = new Sce.PlayStation.HighLevel.UI.Label ();
	// Unlike the other widgets, this Name contains a space. It is kept as written because Name is
	// a string identifier that other code may look up.
	this.artHeader.Name = "Art Header";
	this.artHeader.TextColor = new UIColor (0.6666667f, 0.6666667f, 0.6666667f, 1.0f);
	this.artHeader.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.artHeader.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.artHeader.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.artHeader.Text = "Art & Design";
	this.artHeader.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	this.artHeader.SetPosition (660.0f, 240.0f);
	this.artHeader.SetSize (450.0f, 300.0f);
	this.artHeader.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.artHeader.Visible = true;
	this.musicHeader = new Sce.PlayStation.HighLevel.UI.Label ();
	this.musicHeader.Name = "musicHeader";
	this.musicHeader.TextColor = new UIColor (0.6666667f, 0.6666667f, 0.6666667f, 1.0f);
	this.musicHeader.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.musicHeader.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.musicHeader.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.musicHeader.Text = "Music";
	this.musicHeader.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	this.musicHeader.SetPosition (300.0f, 340.0f);
	this.musicHeader.SetSize (450.0f, 300.0f);
	this.musicHeader.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.musicHeader.Visible = true;
	this.sfxHeader = new Sce.PlayStation.HighLevel.UI.Label ();
	this.sfxHeader.Name = "sfxHeader";
	this.sfxHeader.TextColor = new UIColor (0.6666667f, 0.6666667f, 0.6666667f, 1.0f);
	this.sfxHeader.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.sfxHeader.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.sfxHeader.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.sfxHeader.Text = "Sound Effects";
	this.sfxHeader.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	this.sfxHeader.SetPosition (660.0f, 340.0f);
	this.sfxHeader.SetSize (450.0f, 300.0f);
	this.sfxHeader.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.sfxHeader.Visible = true;
	this.codeText = new Sce.PlayStation.HighLevel.UI.Label ();
	this.codeText.Name = "codeText";
	this.codeText.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
	this.codeText.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.codeText.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.codeText.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.codeText.Text = "Sam Carter";
	this.codeText.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	// This name sits 40 pixels below its heading at (300,240). The wide boxes overlap, and only
	// the centred text keeps them visually apart.
	this.codeText.SetPosition (300.0f, 280.0f);
	this.codeText.SetSize (450.0f, 300.0f);
	this.codeText.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.codeText.Visible = true;
	this.artText = new Sce.PlayStation.HighLevel.UI.Label ();
	this.artText.Name = "Art Text";
	this.artText.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
	this.artText.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.artText.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.artText.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.artText.Text = "Alex Morgan";
	this.artText.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	this.artText.SetPosition (660.0f, 280.0f);
	this.artText.SetSize (450.0f, 300.0f);
	this.artText.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.artText.Visible = true;
	this.musicText = new Sce.PlayStation.HighLevel.UI.Label ();
	this.musicText.Name = "musicText";
	this.musicText.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
	this.musicText.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.musicText.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.musicText.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.musicText.Text = "Jamie Reed";
	this.musicText.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	this.musicText.SetPosition (300.0f, 380.0f);
	this.musicText.SetSize (450.0f, 300.0f);
	this.musicText.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.musicText.Visible = true;
	this.sfxText = new Sce.PlayStation.HighLevel.UI.Label ();
	this.sfxText.Name = "sfxText";
	this.sfxText.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
	this.sfxText.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.sfxText.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.sfxText.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.sfxText.Text = "Freesfx.co.uk";
	this.sfxText.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	this.sfxText.SetPosition (660.0f, 380.0f);
	this.sfxText.SetSize (450.0f, 300.0f);
	this.sfxText.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.sfxText.Visible = true;
	this.website = new Sce.PlayStation.HighLevel.UI.Label ();
	this.website.Name = "website";
	this.website.TextColor = new UIColor (0.6666667f, 0.6666667f, 0.6666667f, 1.0f);
	this.website.Font = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
	this.website.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
	this.website.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
	this.website.Text = "www.syratra.example";
	this.website.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	// Centred at x 480, which is half of the 960-pixel dialog width, so the line sits between the
	// two columns below the last row.
	this.website.SetPosition (480.0f, 440.0f);
	this.website.SetSize (450.0f, 300.0f);
	this.website.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.website.Visible = true;


	// With the Custom style, the button is drawn only from the images below, one for the normal
	// state and one for the pressed state. The disabled state has no image.
	this.CloseBtn.IconImage = null;
	this.CloseBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
	this.CloseBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
		BackgroundNormalImage = new ImageAsset (@"/Application/assets/Popup/btn-popup-close-off.png"),
		BackgroundPressedImage = new ImageAsset (@"/Application/assets/Popup/btn-popup-close-on.png"),
		BackgroundDisabledImage = null,
		BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
	}
	;
	this.BackgroundStyle = Sce.PlayStation.HighLevel.UI.DialogBackgroundStyle.Custom;
	// The credits artwork supplies the whole visible panel, and the zero margin below again
	// stretches it whole to the dialog size.
	this.CustomBackgroundImage = new ImageAsset (@"/Application/assets/UI/Common/popup-large-credits.png");
	this.CustomBackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin (0, 0, 0, 0);
	
	// The alpha is 0, so the custom colour adds no tint and only the background image shows.
	this.CustomBackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor (0.0f, 0.0f, 0.0f, 0.0f);
	
	// Children are drawn in the order they are added, so the close button, added last, is drawn
	// above every label.
	AddChildLast (this.codeHeader);
	AddChildLast (this.artHeader);
	AddChildLast (this.musicHeader);
	AddChildLast (this.sfxHeader);
	AddChildLast (this.codeText);
	AddChildLast (this.artText);
	AddChildLast (this.musicText);
	AddChildLast (this.sfxText);
	AddChildLast (this.website);
	AddChildLast (this.CloseBtn);
	// The dialog slides in when shown, moving to the left. Hiding it plays a tilt-and-drop effect
	// with default settings.
	this.ShowEffect = new Sce.PlayStation.HighLevel.UI.SlideInEffect() {
		MoveDirection = Sce.PlayStation.HighLevel.UI.FourWayDirection.Left,
	}
	;
	this.HideEffect = new Sce.PlayStation.HighLevel.UI.TiltDropEffect() {
		
	}
	;

	this.CloseBtn.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
	// A 66x66 button centred at (900,70) occupies x 867 to 933 and y 37 to 103, near the top-right
	// corner of the 960x544 dialog.
	this.CloseBtn.SetPosition (900.0f, 70.0f);
	this.CloseBtn.SetSize (66.0f, 66.0f);
	this.CloseBtn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
	this.CloseBtn.Visible = true;
	
	// This is the only handler attached in the file, and it is what closes the popup.
	this.CloseBtn.ButtonAction += new EventHandler<Sce.PlayStation.HighLevel.UI.TouchEventArgs>(this.HandleCloseBtnButtonAction);
	
	
	}
	
	void HandleCloseBtnButtonAction (object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e)
	{
		// The click is started before Hide so that the sound and the hide effect run together.
		sound.Play();
		Hide();
	}
	
	
	private void InitializeWidget ()
	{
		this.InitializeWidget (LayoutOrientation.Horizontal);
	}

	private void InitializeWidget (LayoutOrientation orientation)
	{
		this.SetWidgetLayout (orientation);
		UpdateLanguage ();
	}
	LayoutOrientation _currentLayoutOrientation = LayoutOrientation.Horizontal;
	/// <summary>
	/// In the Vertical case, position, size and anchors are left as they were. Every other
	/// orientation makes the dialog cover the full 960x544 screen from the origin.
	/// </summary>
	public void SetWidgetLayout (LayoutOrientation orientation)
	{
        switch (orientation)
        {
            case LayoutOrientation.Vertical:
                break;
            default:
                this.SetPosition (0.0f, 0.0f);
	            this.SetSize (960.0f, 544.0f);
	            this.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
                break;
        }
		// Recorded for every orientation, including Vertical, so that later handlers see the most
		// recently requested layout.
		_currentLayoutOrientation = orientation;
	}

	public void UpdateLanguage ()
	{

	}
	
	private void onShowing (object sender, EventArgs e)
	{
		// Neither branch takes any action, so this handler does nothing for either orientation.
		switch (_currentLayoutOrientation){
			case LayoutOrientation.Vertical:
				break;
			case LayoutOrientation.Horizontal:
				break;
		}
	}

	private void onShown (object sender, EventArgs e)
	{
		switch (_currentLayoutOrientation){
			case LayoutOrientation.Vertical:
				break;
			case LayoutOrientation.Horizontal:
				break;
		}
	}


}
}

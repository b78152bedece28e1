/*
 * Shows a popup offering four products, coin packs or lifeline packs depending on the IAPType
 * passed in, and drives the platform in-app purchase dialog through a per-frame state machine.
 * OnUpdate calls UpdateDialog each frame, which first fetches product and ticket info, then idles.
 * A button press calls Purchase, snapshots the product's ticket state and enters Action. When the
 * purchase finishes, CheckActionResult compares ticket counts and fires Purchased, whose handler
 * consumes the ticket at once. When the consume finishes, Consumed grants the reward, hides the
 * popup, disposes the purchase dialog and saves settings.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

namespace Underline
{
	/// <summary>
	/// Modal popup holding the product buttons. It owns one InAppPurchaseDialog, and all purchase
	/// state is shared between the button handlers, UpdateDialog and the two result callbacks.
	/// </summary>
	public class IAPPopup : Dialog
	{
		private Label titleLabel;
		private Button CloseBtn;
		
		/// <summary>
		/// One player is created in the constructor and replayed by every button handler. Its
		/// volume is read from settings only once, at construction.
		/// </summary>
		private SoundPlayer sound;
		
		/// <summary>
		/// Row widgets: button N, name label N and price label N make up one product row, and
		/// button N always maps to the Nth product label in each handler and in UpdateItems.
		/// </summary>
		private Button coinsIAPBtn1;
		private Button coinsIAPBtn2;
		private Button coinsIAPBtn3;
		private Button coinsIAPBtn4;
		private Label coinsIAPLabel1;
		private Label coinsIAPLabel2;
		private Label coinsIAPLabel3;
		private Label coinsIAPLabel4;
		private Label coinsIAPPrice1;
		private Label coinsIAPPrice2;
		private Label coinsIAPPrice3;
		private Label coinsIAPPrice4;
		
		/// <summary>
		/// Current phase of the purchase state machine advanced by UpdateDialog.
		/// </summary>
		private DialogSequence dialogSequence;
		private InAppPurchaseDialog IAPDialog;
		/// <summary>
		/// True from the moment an asynchronous request is sent to IAPDialog until UpdateDialog
		/// sees it stop running and collects its result. While it is true, UpdateDialog does
		/// nothing else.
		/// </summary>
		private bool dialogIsBusy;
		/// <summary>
		/// Product label of the row last pressed. OnConsumed picks the reward amount from this
		/// string, so it must still hold the purchased label when the consume completes.
		/// </summary>
		private string selectedItem;
		
		/// <summary>
		/// Raised by CheckActionResult when a purchase raised the ticket count. The constructor
		/// wires it to OnPurchased, but callers may replace it.
		/// </summary>
		public delegate void PurchaseHandler(InAppPurchaseProduct product);
		/// <summary>
		/// Raised by CheckActionResult with how many tickets a consume removed. It is wired to
		/// OnConsumed by default.
		/// </summary>
		public delegate void ConsumeHandler(InAppPurchaseProduct product,int count);
		
		public PurchaseHandler Purchased;
		public ConsumeHandler Consumed;
		
		/// <summary>
		/// Stop is entered only after a failed store connection and is never left. Start loads
		/// product and ticket info, Ready waits for a button press, and Action waits for a purchase
		/// or consume to finish.
		/// </summary>
		private enum DialogSequence
		{
			Stop,
			Start,
			Ready,
			Action
		}
		
		/// <summary>
		/// Snapshot taken by CheckActionStart just after a Purchase or Consume call: the command
		/// issued, the product label, and whether its ticket was valid and how many consumable
		/// tickets it had. CheckActionResult compares the post-action product against these values.
		/// </summary>
		private InAppPurchaseCommand actionCommand;
		private string actionLabel;
		private bool actionTicketIsOK;
		private int actionTicketCount;
		
		private IAPType iapType;
		
		private LayoutOrientation _currentLayoutOrientation;
		
		/// <summary>
		/// The base Dialog gets no content or header, so every child is added by hand below.
		/// InitializeWidget must run first because the rows are positioned from this.X and this.Y,
		/// which SetWidgetLayout sets to the origin.
		/// </summary>
		public IAPPopup (IAPType iapType) : base (null, null)
		{
			InitializeWidget();
			this.selectedItem = "";
			
			
			this.iapType = iapType;
			
			Sound sound = new Sound("/Application/assets/Sounds/button-click.wav");
			this.sound = sound.CreatePlayer();
			this.sound.Volume = Globals.gameSettings.SfxVolume;
			
			// A fully transparent background colour with a zero-margin custom image means only
			// popup-blank.png is drawn, unstretched by nine-patch borders.
			this.BackgroundStyle = DialogBackgroundStyle.Custom;
			
			this.CustomBackgroundImage = new ImageAsset("/Application/assets/Popup/popup-blank.png");
			this.CustomBackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0);
			this.CustomBackgroundColor = new UIColor (0.0f, 0.0f, 0.0f, 0.0f);

			this.PivotType = PivotType.MiddleCenter;
			
			this.ShowEffect = new SlideInEffect()
			{
				MoveDirection = FourWayDirection.Down
			};
			
			
			this.HideEffect = new TiltDropEffect();
			
			titleLabel = new Label();
			titleLabel.Name = "Label_1";
			CloseBtn = new Button();
			CloseBtn.Name = "CloseBtn";
			
			// Settings for titleLabel
			titleLabel.TextColor = new UIColor(1.000000f, 1.000000f, 1.000000f, 1.000000f);
			titleLabel.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 52, FontStyle.Bold);
			titleLabel.LineBreak = LineBreak.Clip;
			titleLabel.HorizontalAlignment = HorizontalAlignment.Center;
			titleLabel.Text = "Purchase Coins";
			titleLabel.PivotType = PivotType.MiddleCenter;
			titleLabel.SetPosition(this.X, this.Y - 130f);
			titleLabel.SetSize(310.000000f, 60.000000f);
			titleLabel.Anchors = Anchors.None;
			titleLabel.Visible = true;
			
			// Settings for CloseBtn
			CloseBtn.IconImage = null;
			CloseBtn.Style = ButtonStyle.Custom;
			CloseBtn.CustomImage = new CustomButtonImageSettings() {   
				BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/btn-popup-close-off.png"),		  
				BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/btn-popup-close-on.png"),		  
				BackgroundDisabledImage = null,		  
				BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
			};
			CloseBtn.PivotType = PivotType.MiddleCenter;
			CloseBtn.SetPosition(548.000000f, 70.000000f);
			CloseBtn.SetSize(66.000000f, 66.000000f);
			CloseBtn.Anchors = Anchors.None;
			CloseBtn.Visible = true;
			
			coinsIAPBtn1 = new Button();
			coinsIAPBtn1.Name = "CoinsIAPBtn1";
			
			// Settings for CoinsIAPBtn1
			coinsIAPBtn1.IconImage = null;
			coinsIAPBtn1.Style = ButtonStyle.Custom;
			
			// The lifeline popup uses the same image for all four rows. The coin popup has a
			// distinct image per row.
			if(iapType == IAPType.Lifeline){
				coinsIAPBtn1.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}else{
				coinsIAPBtn1.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-01.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-01.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}
			
			
			coinsIAPBtn1.PivotType = PivotType.MiddleCenter;
			// Rows are 61 units apart, at Y offsets -64, -3, 58 and 119 from the popup, with each
			// button centred horizontally on it.
			coinsIAPBtn1.SetPosition(this.X, this.Y - 64f);
			coinsIAPBtn1.SetSize(424.000000f, 57.000000f);
			coinsIAPBtn1.Anchors = Anchors.None;
			coinsIAPBtn1.Visible = true;

			coinsIAPBtn2 = new Button();
			coinsIAPBtn2.Name = "CoinsIAPBtn2";
			// Settings for CoinsIAPBtn2
			coinsIAPBtn2.IconImage = null;
			coinsIAPBtn2.Style = ButtonStyle.Custom;
			if(iapType == IAPType.Lifeline){
				coinsIAPBtn2.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}else{
				coinsIAPBtn2.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-02.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-02.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}
			coinsIAPBtn2.PivotType = PivotType.MiddleCenter;
			coinsIAPBtn2.SetPosition(this.X, this.Y - 3f);
			coinsIAPBtn2.SetSize(424.000000f, 57.000000f);
			coinsIAPBtn2.Anchors = Anchors.None;
			coinsIAPBtn2.Visible = true;
			
			coinsIAPBtn3 = new Button();
			coinsIAPBtn3.Name = "CoinsIAPBtn3";
			// Settings for CoinsIAPBtn3
			coinsIAPBtn3.IconImage = null;
			coinsIAPBtn3.Style = ButtonStyle.Custom;
			if(iapType == IAPType.Lifeline){
				coinsIAPBtn3.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}else{
				coinsIAPBtn3.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-03.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-03.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}
			
			coinsIAPBtn3.PivotType = PivotType.MiddleCenter;
			coinsIAPBtn3.SetPosition(this.X, this.Y + 58f);
			coinsIAPBtn3.SetSize(424.000000f, 57.000000f);
			coinsIAPBtn3.Anchors = Anchors.None;
			coinsIAPBtn3.Visible = true;
			
			coinsIAPBtn4 = new Button();
			coinsIAPBtn4.Name = "CoinsIAPBtn4";
			// Settings for CoinsIAPBtn4
			coinsIAPBtn4.IconImage = null;
			coinsIAPBtn4.Style = ButtonStyle.Custom;
			if(iapType == IAPType.Lifeline){
				coinsIAPBtn4.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-lifeline.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}else{
				coinsIAPBtn4.CustomImage = new CustomButtonImageSettings() {   
					BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/iap-04.png"),		  
					BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/iap-04.png"),		  
					BackgroundDisabledImage = null,		  
					BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0),
				};
			}
			
			coinsIAPBtn4.PivotType = PivotType.MiddleCenter;
			coinsIAPBtn4.SetPosition(this.X, this.Y + 119f);
			coinsIAPBtn4.SetSize(424.000000f, 57.000000f);
			coinsIAPBtn4.Anchors = Anchors.None;
			coinsIAPBtn4.Visible = true;
			
			// One font instance is shared by all eight row labels.
			UIFont coinsFont = new UIFont("/Application/assets/OpenSans-Regular.ttf", 26, FontStyle.Bold);
			
			coinsIAPLabel1 = new Label();
			coinsIAPLabel1.Name = "coinsIAPLabel1";
			coinsIAPLabel1.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPLabel1.Font = coinsFont;
			coinsIAPLabel1.LineBreak = LineBreak.Clip;
			coinsIAPLabel1.HorizontalAlignment = HorizontalAlignment.Left;
			// Name labels start as placeholders and are filled by the UpdateItems call at the end
			// of the constructor. They are disabled and ignore touch, so presses reach the button
			// underneath.
			coinsIAPLabel1.Text = "---";
			coinsIAPLabel1.PivotType = PivotType.MiddleCenter;
			coinsIAPLabel1.SetPosition(coinsIAPBtn1.X, coinsIAPBtn1.Y);
			coinsIAPLabel1.SetSize(200.000000f, 60.000000f);
			coinsIAPLabel1.Anchors = Anchors.None;
			coinsIAPLabel1.Visible = true;
			coinsIAPLabel1.Enabled = false;	
			coinsIAPLabel1.TouchResponse = false;
			coinsIAPLabel1.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1 

			};
			
			coinsIAPLabel2 = new Label();
			coinsIAPLabel2.Name = "coinsIAPLabel2";
			coinsIAPLabel2.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPLabel2.Font = coinsFont;
			coinsIAPLabel2.LineBreak = LineBreak.Clip;
			coinsIAPLabel2.HorizontalAlignment = HorizontalAlignment.Left;
			coinsIAPLabel2.Text = "---";
			coinsIAPLabel2.PivotType = PivotType.MiddleCenter;
			coinsIAPLabel2.SetPosition(coinsIAPBtn2.X, coinsIAPBtn2.Y);
			coinsIAPLabel2.SetSize(200.000000f, 60.000000f);
			coinsIAPLabel2.Anchors = Anchors.None;
			coinsIAPLabel2.Visible = true;
			coinsIAPLabel2.Enabled = false;	
			coinsIAPLabel2.TouchResponse = false;
			coinsIAPLabel2.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1 

			};
			
			coinsIAPLabel3 = new Label();
			coinsIAPLabel3.Name = "coinsIAPLabel3";
			coinsIAPLabel3.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPLabel3.Font = coinsFont;
			coinsIAPLabel3.LineBreak = LineBreak.Clip;
			coinsIAPLabel3.HorizontalAlignment = HorizontalAlignment.Left;
			coinsIAPLabel3.Text = "---";
			coinsIAPLabel3.PivotType = PivotType.MiddleCenter;
			coinsIAPLabel3.SetPosition(coinsIAPBtn3.X, coinsIAPBtn3.Y);
			coinsIAPLabel3.SetSize(200.000000f, 60.000000f);
			coinsIAPLabel3.Anchors = Anchors.None;
			coinsIAPLabel3.Visible = true;
			coinsIAPLabel3.Enabled = false;	
			coinsIAPLabel3.TouchResponse = false;
			coinsIAPLabel3.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1 

			};
			
			coinsIAPLabel4 = new Label();
			coinsIAPLabel4.Name = "coinsIAPLabel4";
			coinsIAPLabel4.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPLabel4.Font = coinsFont;
			coinsIAPLabel4.LineBreak = LineBreak.Clip;
			coinsIAPLabel4.HorizontalAlignment = HorizontalAlignment.Left;
			coinsIAPLabel4.Text = "---";
			coinsIAPLabel4.PivotType = PivotType.MiddleCenter;
			coinsIAPLabel4.SetPosition(coinsIAPBtn4.X, coinsIAPBtn4.Y);
			coinsIAPLabel4.SetSize(200.000000f, 60.000000f);
			coinsIAPLabel4.Anchors = Anchors.None;
			coinsIAPLabel4.Visible = true;
			coinsIAPLabel4.Enabled = false;	
			coinsIAPLabel4.TouchResponse = false;
			coinsIAPLabel4.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1 

			};
			
			coinsIAPPrice1 = new Label();
			coinsIAPPrice1.Name = "coinsIAPLabel1";
			coinsIAPPrice1.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPPrice1.Font = coinsFont;
			coinsIAPPrice1.LineBreak = LineBreak.Clip;
			coinsIAPPrice1.HorizontalAlignment = HorizontalAlignment.Right;
			coinsIAPPrice1.Text = "";
			coinsIAPPrice1.PivotType = PivotType.MiddleCenter;
			// Price labels sit 125 units right of the button centre and are right-aligned, so
			// prices line up at the right of each row while names stay left-aligned.
			coinsIAPPrice1.SetPosition(coinsIAPBtn1.X + 125f, coinsIAPBtn1.Y);
			coinsIAPPrice1.SetSize(100.000000f, 60.000000f);
			coinsIAPPrice1.Anchors = Anchors.None;
			coinsIAPPrice1.Visible = true;
			coinsIAPPrice1.Enabled = false;	
			coinsIAPPrice1.TouchResponse = false;
			coinsIAPPrice1.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1  

			};
			
			coinsIAPPrice2 = new Label();
			coinsIAPPrice2.Name = "coinsIAPLabel2";
			coinsIAPPrice2.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPPrice2.Font = coinsFont;
			coinsIAPPrice2.LineBreak = LineBreak.Clip;
			coinsIAPPrice2.HorizontalAlignment = HorizontalAlignment.Right;
			coinsIAPPrice2.Text = "";
			coinsIAPPrice2.PivotType = PivotType.MiddleCenter;
			coinsIAPPrice2.SetPosition(coinsIAPBtn2.X + 125f, coinsIAPBtn2.Y);
			coinsIAPPrice2.SetSize(100.000000f, 60.000000f);
			coinsIAPPrice2.Anchors = Anchors.None;
			coinsIAPPrice2.Visible = true;
			coinsIAPPrice2.Enabled = false;	
			coinsIAPPrice2.TouchResponse = false;
			coinsIAPPrice2.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1 

			};
			
			coinsIAPPrice3 = new Label();
			coinsIAPPrice3.Name = "coinsIAPLabel3";
			coinsIAPPrice3.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPPrice3.Font = coinsFont;
			coinsIAPPrice3.LineBreak = LineBreak.Clip;
			coinsIAPPrice3.HorizontalAlignment = HorizontalAlignment.Right;
			coinsIAPPrice3.Text = "";
			coinsIAPPrice3.PivotType = PivotType.MiddleCenter;
			coinsIAPPrice3.SetPosition(coinsIAPBtn3.X + 125f, coinsIAPBtn3.Y);
			coinsIAPPrice3.SetSize(100.000000f, 60.000000f);
			coinsIAPPrice3.Anchors = Anchors.None;
			coinsIAPPrice3.Visible = true;
			coinsIAPPrice3.Enabled = false;	
			coinsIAPPrice3.TouchResponse = false;
			coinsIAPPrice3.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1 

			};
			
			coinsIAPPrice4 = new Label();
			coinsIAPPrice4.Name = "coinsIAPLabel4";
			coinsIAPPrice4.TextColor = new UIColor(0.0f,0.0f,0.0f,1.0f);
			coinsIAPPrice4.Font = coinsFont;
			coinsIAPPrice4.LineBreak = LineBreak.Clip;
			coinsIAPPrice4.HorizontalAlignment = HorizontalAlignment.Right;
			coinsIAPPrice4.Text = "";
			coinsIAPPrice4.PivotType = PivotType.MiddleCenter;
			coinsIAPPrice4.SetPosition(coinsIAPBtn4.X + 125f, coinsIAPBtn4.Y);
			coinsIAPPrice4.SetSize(100.000000f, 60.000000f);
			coinsIAPPrice4.Anchors = Anchors.None;
			coinsIAPPrice4.Visible = true;
			coinsIAPPrice4.Enabled = false;	
			coinsIAPPrice4.TouchResponse = false;
			coinsIAPPrice4.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(1f,1f,1f,1f),
				HorizontalOffset = -1 

			};
			
			
			
			// Add child widgets to root widget
			// All of the child widgets will be disposed with the root widget.
			this.AddChildLast(titleLabel);
			this.AddChildLast(CloseBtn);
			this.AddChildLast(coinsIAPBtn1);
			this.AddChildLast(coinsIAPBtn2);
			this.AddChildLast(coinsIAPBtn3);
			this.AddChildLast(coinsIAPBtn4);
			this.AddChildLast(coinsIAPLabel1);
			this.AddChildLast(coinsIAPLabel2);
			this.AddChildLast(coinsIAPLabel3);
			this.AddChildLast(coinsIAPLabel4);
			
			this.AddChildLast(coinsIAPPrice1);
			this.AddChildLast(coinsIAPPrice2);
			this.AddChildLast(coinsIAPPrice3);
			this.AddChildLast(coinsIAPPrice4);

			// The handlers are assigned rather than added, so these fields hold exactly one
			// handler each until a caller replaces them.
			Purchased = OnPurchased;
			Consumed = OnConsumed;
			
			this.IAPDialog = new InAppPurchaseDialog();
			// Start makes the first UpdateDialog call request product info. With dialogIsBusy
			// false, that request is made on the very next frame.
			this.dialogSequence = DialogSequence.Start;
			this.dialogIsBusy = false;
			
			// Fills the rows from whatever ProductList holds now. UpdateDialog calls it again
			// after each successful request to show fetched names and prices.
			this.UpdateItems();

			// Register ButtonAction
			CloseBtn.ButtonAction += HandleNoButtonButtonAction;
			
			coinsIAPBtn1.ButtonAction += HandleIAPBtn1ButtonAction;
			coinsIAPBtn2.ButtonAction += HandleIAPBtn2ButtonAction;
			coinsIAPBtn3.ButtonAction += HandleIAPBtn3ButtonAction;
			coinsIAPBtn4.ButtonAction += HandleIAPBtn4ButtonAction;
				
		}
		
		/// <summary>
		/// Row 1 handler; the other three differ only in product labels. Purchase is called first,
		/// so if it throws, no state changes and the error text is shown in a popup. If iapType is
		/// neither Coins nor Lifeline, only the click sound plays.
		/// </summary>
		void HandleIAPBtn1ButtonAction(object sender, TouchEventArgs e)
		{
			sound.Play();
			
		
			if(iapType == IAPType.Coins){
				try
				{
					IAPDialog.Purchase("P00010");
					
					// Action with dialogIsBusy set makes UpdateDialog wait for the purchase dialog
					// to finish. CheckActionStart must run after Purchase so that it captures
					// IAPDialog.Command and the pre-purchase ticket state of selectedItem.
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00010";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}else if(iapType == IAPType.Lifeline){
				try
				{
					IAPDialog.Purchase("P00001");
					
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00001";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}
		}
		
		void HandleIAPBtn2ButtonAction(object sender, TouchEventArgs e)
		{
			sound.Play();
			
		
			if(iapType == IAPType.Coins){
				try
				{
					IAPDialog.Purchase("P00011");
					
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00011";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}else if(iapType == IAPType.Lifeline){
				try
				{
					IAPDialog.Purchase("P00002");
					
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00002";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}
		}
		
		void HandleIAPBtn3ButtonAction(object sender, TouchEventArgs e)
		{
			
			sound.Play();
			
		
			if(iapType == IAPType.Coins){
				try
				{
					IAPDialog.Purchase("P00012");
					
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00012";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}else if(iapType == IAPType.Lifeline){
				try
				{
					IAPDialog.Purchase("P00003");
					
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00003";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}
		}
		
		void HandleIAPBtn4ButtonAction(object sender, TouchEventArgs e)
		{
			sound.Play();
			
		
			if(iapType == IAPType.Coins){
				try
				{
					IAPDialog.Purchase("P00013");
					
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00013";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}else if(iapType == IAPType.Lifeline){
				try
				{
					IAPDialog.Purchase("P00004");
					
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = "P00004";
					CheckActionStart();
				}
				catch (Exception error)
				{
					DisplayError(error.ToString());
				}
			}
		}

		/// <summary>
		/// Runs the purchase state machine once per frame while the popup is updated.
		/// </summary>
		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			
			this.UpdateDialog();
			
		}
		
		/// <summary>
		/// Labels come from a fixed product label per row for each popup type. An empty price
		/// string is shown as "---", so rows stay readable before prices are known.
		/// </summary>
		public void UpdateItems()
		{
			
			if(iapType == IAPType.Coins){
				this.coinsIAPLabel1.Text = IAPDialog.ProductList["P00010"].Name;
				this.coinsIAPLabel2.Text = IAPDialog.ProductList["P00011"].Name;
				this.coinsIAPLabel3.Text = IAPDialog.ProductList["P00012"].Name;
				this.coinsIAPLabel4.Text = IAPDialog.ProductList["P00013"].Name;
								
				this.coinsIAPPrice1.Text = IAPDialog.ProductList["P00010"].Price == "" ? "---" : IAPDialog.ProductList["P00010"].Price;
				this.coinsIAPPrice2.Text = IAPDialog.ProductList["P00011"].Price == "" ? "---" : IAPDialog.ProductList["P00011"].Price;
				this.coinsIAPPrice3.Text = IAPDialog.ProductList["P00012"].Price == "" ? "---" : IAPDialog.ProductList["P00012"].Price;
				this.coinsIAPPrice4.Text = IAPDialog.ProductList["P00013"].Price == "" ? "---" : IAPDialog.ProductList["P00013"].Price;
				
					
			}else if(iapType == IAPType.Lifeline){
				this.coinsIAPLabel1.Text = IAPDialog.ProductList["P00001"].Name;
				this.coinsIAPLabel2.Text = IAPDialog.ProductList["P00002"].Name;
				this.coinsIAPLabel3.Text = IAPDialog.ProductList["P00003"].Name;
				this.coinsIAPLabel4.Text = IAPDialog.ProductList["P00004"].Name;
								
				this.coinsIAPPrice1.Text = IAPDialog.ProductList["P00001"].Price == "" ? "---" : IAPDialog.ProductList["P00001"].Price;
				this.coinsIAPPrice2.Text = IAPDialog.ProductList["P00002"].Price == "" ? "---" : IAPDialog.ProductList["P00002"].Price;
				this.coinsIAPPrice3.Text = IAPDialog.ProductList["P00003"].Price == "" ? "---" : IAPDialog.ProductList["P00003"].Price;
				this.coinsIAPPrice4.Text = IAPDialog.ProductList["P00004"].Price == "" ? "---" : IAPDialog.ProductList["P00004"].Price;
				
				
			}

			
		}
		
		/// <summary>
		/// Polls IAPDialog without blocking. While a request runs it returns at once; on completion
		/// it refreshes the rows if the result was OK, clears the busy flag and sets hasResult so
		/// the switch below can react to this completion exactly once.
		/// </summary>
		public void UpdateDialog()
		{
			bool hasResult = false;
			
			if(this.dialogIsBusy){
				if(this.IAPDialog.State == CommonDialogState.Running)
				{
					return;
				}
				if(this.IAPDialog.Result == CommonDialogResult.OK)
				{
					this.UpdateItems();
				}
				this.dialogIsBusy = false;
				hasResult = true;
			}
			
			switch(this.dialogSequence){
			case DialogSequence.Start:
				// Only a completed, non-OK request counts as a connection failure. On the first
				// frame hasResult is false, so the info requests below are sent.
				if(hasResult && this.IAPDialog.Result != CommonDialogResult.OK)
				{
					this.DisplayError("Sorry, we are unable to connect to the store right now.");
					this.dialogSequence = DialogSequence.Stop;
					break;
				}
				// Each missing piece of info is requested in turn, one per pass: product info,
				// then ticket info. Each request sets dialogIsBusy, so the next frames wait for it
				// before this case runs again.
				if(! this.IAPDialog.IsProductInfoComplete)
				{
					this.IAPDialog.GetProductInfo(null);
					this.dialogIsBusy = true;
					break;
				}
				if(! this.IAPDialog.IsTicketInfoComplete)
				{
					this.IAPDialog.GetTicketInfo();
					this.dialogIsBusy = true;
					break;
				}
				// Once both are complete, any pending action snapshot is settled before the popup
				// becomes ready for input.
				this.CheckActionResult();
				this.dialogSequence = DialogSequence.Ready;
				break;
			// A finished action is judged only once ticket info is complete. Otherwise the machine
			// falls back to Start to reload info before settling anything.
			case DialogSequence.Action:
				if(hasResult)
				{
					if(this.IAPDialog.IsTicketInfoComplete)
					{
						this.CheckActionResult();
						// CheckActionResult resets actionCommand to None, so Consume here means
						// OnPurchased has just started a consume. Staying in Action keeps the
						// machine waiting for that consume to finish.
						if(this.actionCommand == InAppPurchaseCommand.Consume)
						{
							break;
						}
						this.dialogSequence = DialogSequence.Ready;
					}
					else
					{
						this.dialogSequence = DialogSequence.Start;
					}
				}
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Must be called right after IAPDialog.Purchase or Consume and after selectedItem is set,
		/// because it reads the dialog's current command and the selected product's ticket state as
		/// the baseline.
		/// </summary>
		private void CheckActionStart()
		{
			InAppPurchaseProduct product = IAPDialog.ProductList[this.selectedItem];

			this.actionCommand = IAPDialog.Command;
			this.actionLabel = product.Label;
			this.actionTicketIsOK = product.IsTicketValid;
			this.actionTicketCount = product.ConsumableTicketCount;	
		}

		/// <summary>
		/// Clears the pending command first so each snapshot is settled at most once. The ticket
		/// level is counted as 0 when the ticket is invalid, 1 for a valid non-consumable, else the
		/// consumable count. Example: a consumable going from 0 to 1 after Purchase gives num 1 and
		/// raises Purchased; going from 1 to 0 after Consume gives num 1 and raises Consumed.
		/// </summary>
		private void CheckActionResult()
		{
			InAppPurchaseCommand command = this.actionCommand;
			this.actionCommand = InAppPurchaseCommand.None;

			if(command == InAppPurchaseCommand.None)
			{
				return;
			}
	
			// The product is looked up by the snapshot label, not by selectedItem, so the
			// comparison concerns the product that was acted on.
			InAppPurchaseProduct product = this.IAPDialog.ProductList[this.actionLabel];
			bool isConsumable = product.TicketType == InAppPurchaseTicketType.Consumable;
			int prevCount = ! this.actionTicketIsOK ? 0 : ! isConsumable ? 1 : this.actionTicketCount;
			int currCount = ! product.IsTicketValid ? 0 : ! isConsumable ? 1 : product.ConsumableTicketCount;
			bool isPurchase = command == InAppPurchaseCommand.Purchase;
			int num = isPurchase ? currCount - prevCount : prevCount - currCount;
			// A zero or negative change, such as a cancelled purchase, raises neither event.
			if(num > 0)
			{
				if(isPurchase && this.Purchased != null) {this.Purchased(product);}
				if(!isPurchase && this.Consumed != null) {this.Consumed(product, num);}
				
			}
		}
		
		/// <summary>
		/// Consumes a newly bought ticket straight away when the product reports a valid ticket
		/// with a count above zero. It reuses actionLabel, and CheckActionStart then records
		/// Consume as the pending command, which is what keeps UpdateDialog in Action.
		/// </summary>
		public void OnPurchased(InAppPurchaseProduct product)
		{
			bool hasTicket = product.IsTicketValid && product.ConsumableTicketCount > 0;
			
			if(hasTicket)
			{
				try
				{
					// If Consume throws, the state fields are left as CheckActionResult set them
					// and only the error popup appears.
					this.IAPDialog.Consume(this.actionLabel);
					this.dialogSequence = DialogSequence.Action;
					this.dialogIsBusy = true;
					this.selectedItem = this.actionLabel;
					this.CheckActionStart();
				}
				catch(Exception error)
				{
					this.DisplayError(error.ToString());
				}
			}
		}
		
		/// <summary>
		/// Grants the reward based on selectedItem alone, once per call, whatever count is. Coins:
		/// 25000, 50000, 100000 or 250000 for rows 1 to 4. Lifelines: 10, 25, 100 or 250.
		/// </summary>
		public void OnConsumed(InAppPurchaseProduct product, int count)
		{
			if(iapType == IAPType.Coins){
				if(this.selectedItem == "P00010"){
					Globals.gameSettings.CoinsTotal += 25000;
				}else if(this.selectedItem == "P00011"){
					Globals.gameSettings.CoinsTotal += 50000;
				}else if(this.selectedItem == "P00012"){
					Globals.gameSettings.CoinsTotal += 100000;
				}else if(this.selectedItem == "P00013"){
					Globals.gameSettings.CoinsTotal += 250000;
				}
				// The coin popup expects the current UI scene to be a WeaponSelectScene. The cast
				// throws InvalidCastException if it is not.
				WeaponSelectScene wpSelect = (WeaponSelectScene)UISystem.CurrentScene;
				wpSelect.UpdateCoinsTotal();
			}else if(iapType == IAPType.Lifeline){
				if(this.selectedItem == "P00001"){
					Globals.gameSettings.Lifelines += 10;
				}else if(this.selectedItem == "P00002"){
					Globals.gameSettings.Lifelines += 25;
				}else if(this.selectedItem == "P00003"){
					Globals.gameSettings.Lifelines += 100;
				}else if(this.selectedItem == "P00004"){
					Globals.gameSettings.Lifelines += 250;
				}
				
				// After the lifelines are credited, the game scene is told to use a lifeline
				// immediately.
				GameScene.Instance.UseLifeline();
			}
			
			
			// The popup is hidden and its purchase dialog disposed only after the reward is
			// applied. Settings are saved last, so the new totals persist.
			this.Hide();
			this.IAPDialog.Dispose();
			Globals.gameSettings.Save();
		}
		
		/// <summary>
		/// Shows the message in a separate InfoPopup that slides in 400 units from the right,
		/// easing out. This popup stays open.
		/// </summary>
		public void DisplayError(string errorMessage)
		{
			Dialog infoPopup = new InfoPopup(errorMessage,false,null);
			infoPopup.ShowEffect = new SlideInEffect(infoPopup, 400f, FourWayDirection.Right,SlideInEffectInterpolator.EaseOut);
			infoPopup.HideEffect = new TiltDropEffect();
			infoPopup.Show();
	
		}

		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			SetWidgetLayout(orientation);
		}
		
		/// <summary>
		/// Vertical orientation changes nothing but the recorded orientation. Every other value
		/// puts the popup at the origin with a 620 by 450 size.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
			case LayoutOrientation.Vertical:
				break;
			default:
				this.SetPosition(0.000000f, 0.000000f);
				this.SetSize(620.000000f, 450.000000f);
				this.Anchors = Anchors.None;
				break;
			}
			
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Close button handler. It hides the popup and disposes the purchase dialog whatever the
		/// current phase is.
		/// </summary>
		private void HandleNoButtonButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			
			this.Hide();
			IAPDialog.Dispose();
		}
	}
}

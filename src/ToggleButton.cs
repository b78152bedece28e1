using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	/// <summary>
	/// Button for toggling a setting on and off 
	/// </summary>
	public class ToggleButton : Button
	{
		#region Private variables and constants

		/// <summary>
		/// Checked state of the button
		/// </summary>
		private bool Private_Checked;
		
		/// <summary>
		/// Image settings for when the button is checked
		/// </summary>
		private CustomButtonImageSettings Private_CheckedSettings;
		
		/// <summary>
		/// Image settings for when the button is unchecked
		/// </summary>
		private CustomButtonImageSettings Private_UncheckedSettings;
		
		/// <summary>
		/// Color filter to use for when the button is checked
		/// </summary>
		private UIColor Private_CheckedFilter;
		
		/// <summary>
		/// Color filter to use for when the button is unchecked
		/// </summary>
		private UIColor Private_UncheckedFilter;
		#endregion
		#region Class Public data accessors
		
		/// <summary>
		/// Checked state of the button
		/// </summary>
		public bool Checked
		{
			get
			{
				return Private_Checked;
			}

			set
			{
				Private_Checked = value;
				
				// Set colors and image the button depending on the checked state
				if (this.Private_Checked) {
					this.CustomImage = this.CheckedSettings;
					this.BackgroundFilterColor = this.CheckedFilter;
				}
				else {
					this.CustomImage = this.UncheckedSettings;
					this.BackgroundFilterColor = this.UncheckedFilter;				
				}
			}
		}
	
		/// <summary>
		/// Image settings for when the button is checked
		/// </summary>
		public CustomButtonImageSettings CheckedSettings
		{
			get
			{
				return Private_CheckedSettings;
			}

			set
			{
				Private_CheckedSettings = value;
				
				// Update custom image if the button is checked
				if (this.Checked) {
					this.CustomImage = this.Private_CheckedSettings;
				}
			}
		}
	
		/// <summary>
		/// Image settings for when the button is unchecked
		/// </summary>
		public CustomButtonImageSettings UncheckedSettings
		{
			get
			{
				return Private_UncheckedSettings;
			}

			set
			{
				Private_UncheckedSettings = value;
				
				// Update custom image if the button is unchecked
				if (!this.Checked) {
					this.CustomImage = this.Private_UncheckedSettings;
				}
			}
		}
	
		/// <summary>
		/// Color filter to use for when the button is checked
		/// </summary>
		public UIColor CheckedFilter
		{
			get
			{
				return Private_CheckedFilter;
			}

			set
			{
				Private_CheckedFilter = value;
				
				// Update background color filter if the button is checked
				if (this.Checked) {
					this.BackgroundFilterColor = this.Private_CheckedFilter;
				}
			}
		}
	
		/// <summary>
		/// Color filter to use for when the button is unchecked
		/// </summary>
		public UIColor UncheckedFilter
		{
			get
			{
				return Private_UncheckedFilter;
			}

			set
			{
				Private_UncheckedFilter = value;
				
				// Update background color filter if the button is unchecked
				if (!this.Checked) {
					this.BackgroundFilterColor = this.Private_UncheckedFilter;
				}
			}
		}


		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ToggleButton"/> class.
		/// </summary>
		public ToggleButton()
		{
			// Set default values
			CheckedFilter = new UIColor(1, 1, 1, 1);				
			// Both states share an opaque white filter, so by default only the on and off images
			// tell the two states apart.
			UncheckedFilter = new UIColor(1, 1, 1, 1);				
			
			this.Style = ButtonStyle.Custom;
			
			this.CheckedSettings = new CustomButtonImageSettings();
			this.CheckedSettings.BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Options/btn-toggle-on.png");
			this.CheckedSettings.BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Options/btn-toggle-on.png");
			this.CheckedSettings.BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/Options/btn-toggle-on.png");
			
			this.UncheckedSettings = new CustomButtonImageSettings();
			this.UncheckedSettings.BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Options/btn-toggle-off.png");
			this.UncheckedSettings.BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Options/btn-toggle-off.png");
			this.UncheckedSettings.BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/Options/btn-toggle-off.png");
			
			// Every press flips Checked. Code that needs the new state reads Checked after the
			// press.
			this.ButtonAction += new EventHandler<TouchEventArgs>(Check);
			
			// Hide it by default
			Visible = false;
						
			// Make sure the correct image and color filter is used on the button
			Checked = true;
		}
		
		/// <summary>
		/// Event for toggling the check state when it's pressed
		/// </summary>		
		private void Check(object sender, TouchEventArgs e)
		{
			Checked = !Checked;
		}
	}
}

/*
 * A fixed-size bordered panel that holds an autocomplete list for an assigned-variable text field,
 * with a strip of toggle buttons docked along its bottom edge that filter that list. Each button
 * click flips one of four boolean flags and recolors the button to show the new state. It then
 * sends all four flags to the list view's filter. If the list's text box holds text and a safety
 * application is known, the text field is then asked to show the matching item. The global button
 * exists only when the port's safety application answers its file-extension callback with true.
 * Dispose detaches the click handlers before base disposal.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.AutoComplete
{
	class AutoCompletePanel : Panel
	{
		/// <summary>
		/// Toggle state of the four filter buttons, all false at start; FilterListView always
		/// passes all four, so the flag of a button that was never created stays false.
		/// </summary>
		private bool mVariableButtonChecked;
		private bool mPortPathButtonChecked;
		private bool mGlobalButtonChecked;
		private bool mLocalButtonChecked;

		private AutoCompleteListView mAutoCompleteListView;
		private AssignedVariableTextField mAssignedVariableTextField;

		/// <summary>
		/// Typed as the base button class: the port-path slot gets a port filter button built from
		/// the port, and the global and local slots get text buttons.
		/// </summary>
		private AutoCompleteFilterButton mVariableFilterButton;
		private AutoCompleteFilterButton mPortPathFilterButton;
		private AutoCompleteFilterButton mGlobalFilterButton;
		private AutoCompleteFilterButton mLocalFilterButton;
		/// <summary>
		/// Copied from the port in the constructor and may be null, in which case FilterListView
		/// still filters but skips the item lookup.
		/// </summary>
		private SafetyApplication mSafetyApplication;

		internal AutoCompleteListView AutoCompleteListView
		{
			get { return mAutoCompleteListView; }
		}

		internal AssignedVariableTextField TextField
		{
			get { return mAssignedVariableTextField; }
		}

		/// <summary>
		/// Forwards the text field's own flag and reports false when no text field was given.
		/// </summary>
		internal bool TriggertByAutoCompleteControls
		{
			get
			{
				bool triggered = false;

				if (null != this.TextField)
				{
					triggered = this.TextField.TriggertByAutoCompleteControls;
				}				

				return triggered;
			}
		}

		/// <summary>
		/// fbp must not be null, since this constructor and InitializeFilterPanel both read its
		/// SafetyApplication. The text field is stored before the list view is built with this
		/// panel, and the filter strip is added last.
		/// </summary>
		public AutoCompletePanel(AssignedVariableTextField textfield, FunctionBlockPort fbp, AutoComplete ac)
		{
			this.Anchor = AnchorStyles.None;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.DoubleBuffered = true;

			this.Width = 250;
			// The 122-pixel height includes the 22-pixel filter strip docked at the bottom; the
			// width matches the strip's 250 pixels.
			this.Height = 122;

			this.mAssignedVariableTextField = textfield;
			this.mAutoCompleteListView = new AutoCompleteListView(this, fbp, ac);
			mSafetyApplication = fbp.SafetyApplication; 

			InitializeFilterPanel(fbp);
		}
				
		/// <summary>
		/// Clicks from anything that is not a Button are ignored with no state change; otherwise
		/// the flag flips, Highlight marks on and Window marks off, and the list is refiltered with
		/// the new flags.
		/// </summary>
		void BVariable_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;

			if (null == btn)
			{
				return;
			}

			if (this.mVariableButtonChecked == false)
			{
				btn.BackColor = System.Drawing.SystemColors.Highlight;
				mVariableButtonChecked = true;
			}
			else
			{
				btn.BackColor = System.Drawing.SystemColors.Window;
				mVariableButtonChecked = false;
			}

			FilterListView();
		}

		void BPortPath_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;

			if (null == btn)
			{
				return;
			}

			if (this.mPortPathButtonChecked == false)
			{
				btn.BackColor = System.Drawing.SystemColors.Highlight;
				mPortPathButtonChecked = true;
			}
			else
			{
				btn.BackColor = System.Drawing.SystemColors.Window;
				mPortPathButtonChecked = false;
			}

			FilterListView();
		}

		void BGlobal_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;

			if (null == btn)
			{
				return;
			}

			if (this.mGlobalButtonChecked == false)
			{
				btn.BackColor = System.Drawing.SystemColors.Highlight;
				mGlobalButtonChecked = true;
			}
			else
			{
				btn.BackColor = System.Drawing.SystemColors.Window;
				mGlobalButtonChecked = false;
			}

			FilterListView();
		}

		void BLocal_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;

			if (null == btn)
			{
				return;
			}

			if (this.mLocalButtonChecked == false)
			{
				btn.BackColor = System.Drawing.SystemColors.Highlight;
				mLocalButtonChecked = true;
			}
			else
			{
				btn.BackColor = System.Drawing.SystemColors.Window;
				mLocalButtonChecked = false;
			}

			FilterListView();
		}

		/// <summary>
		/// Buttons are laid out left to right 20 pixels apart; x advances after each one, so the
		/// local button sits at x = 60 when the global button is present and at x = 40 when it is
		/// not.
		/// </summary>
		void InitializeFilterPanel(FunctionBlockPort fbp)
		{
			Panel panel = new Panel();

			panel.BorderStyle = BorderStyle.FixedSingle;
			panel.Width = 250;
			panel.Height = 22;
			panel.Dock = DockStyle.Bottom;

			int x = 0;

			this.mVariableFilterButton = new AutoCompleteFilterButton(this);
			this.mVariableFilterButton.Image = Images.Mapping_UnUsed_Variable;
			this.mVariableFilterButton.Location = new Point(x, 0);
			this.mVariableFilterButton.Click += new EventHandler(BVariable_Click);
			panel.Controls.Add(this.mVariableFilterButton);

			x += 20;

			this.mPortPathFilterButton = new AutoCompletePortFilterButton(this, fbp);
			this.mPortPathFilterButton.Location = new Point(x, 0);
			this.mPortPathFilterButton.Click += new EventHandler(BPortPath_Click);
			panel.Controls.Add(this.mPortPathFilterButton);

			x += 20;
			// When this test fails, mGlobalFilterButton stays null, BGlobal_Click is never wired
			// and mGlobalButtonChecked stays false.
			if (null != fbp.SafetyApplication && fbp.SafetyApplication.IsFileExtensionSalCallback())
			{
				this.mGlobalFilterButton = new AutoCompleteTextFilterButton(this, "G");

				this.mGlobalFilterButton.Location = new Point(x, 0);
				this.mGlobalFilterButton.Click += new EventHandler(BGlobal_Click);
				panel.Controls.Add(this.mGlobalFilterButton);

				x += 20;
			}
			
			this.mLocalFilterButton = new AutoCompleteTextFilterButton(this,"L");
			this.mLocalFilterButton.Location = new Point(x, 0);
			this.mLocalFilterButton.Click += new EventHandler(BLocal_Click);
			panel.Controls.Add(this.mLocalFilterButton);
			
			this.Controls.Add(panel);			
		}
		
		/// <summary>
		/// The filter always runs first; the checks after it only guard the follow-up ViewItem
		/// call, which needs a text field, a text box with non-empty text and a safety application.
		/// </summary>
		private void FilterListView()
		{
			mAutoCompleteListView.FilterListView(mVariableButtonChecked, mPortPathButtonChecked, mGlobalButtonChecked, mLocalButtonChecked);

			if (null == TextField)
				return;

			if (null == mAutoCompleteListView)
				return;

			if (null == mAutoCompleteListView.TextboxControl)
				return;

			if (string.IsNullOrEmpty(mAutoCompleteListView.TextboxControl.Text))
				return;

			if (null == mSafetyApplication)
				return; 

			TextField.ViewItem(mAutoCompleteListView.TextboxControl, mSafetyApplication);
		}

		/// <summary>
		/// Unsubscribing with a new delegate works because delegates compare equal by target and
		/// method; nulling each field lets a second Dispose call skip the buttons.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (null != mVariableFilterButton)
			{
				mVariableFilterButton.Click -= new EventHandler(BVariable_Click);
				mVariableFilterButton = null;
			}

			if (null != mPortPathFilterButton)
			{
				mPortPathFilterButton.Click -= new EventHandler(BPortPath_Click);
				mPortPathFilterButton = null;
			}

			if (null != mGlobalFilterButton)
			{
				mGlobalFilterButton.Click -= new EventHandler(BGlobal_Click);
				mGlobalFilterButton = null;
			}

			if (null != mLocalFilterButton)
			{
				mLocalFilterButton.Click -= new EventHandler(BLocal_Click);
				mLocalFilterButton = null;
			}

			base.Dispose(disposing);
		}
	}
}

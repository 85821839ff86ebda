/*
 * Shows the licence state inside a right-docked Office task pane and lets the user activate a
 * licence key. SetupPane docks and sizes the pane, renders it through SetGui and subscribes to the
 * shared LicenceIntegrity Changed event, which CleanUp unsubscribes. SetGui picks one status panel
 * by licence type and stacks the activation panel and footer under it. Licence changes and
 * visibility changes both re-run SetGui. Activation runs inside a modal wait form, and its result
 * type is turned into a message under the key box.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Forms.Controls;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Xls.Core.Base;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pridania.Miriro.Xls.Base.Panes {

	[TaskPane("Miriro License")]
	[System.Runtime.InteropServices.Guid("F24678D5-0687-4F52-86B5-6451FC1E4829")]
    [System.Runtime.InteropServices.ComVisible(true)]
	public class LicencePaneBak : TaskPaneUserControl {
		private System.ComponentModel.IContainer components;
		private Label lblOr;
		private LinkLabel lnkActivateLicenceKey;
		private LinkLabel lnkFooterLink;
		private Label lblFooterInfo;
		private Label lblFooterLink;
		private PictureBox pctActivateLicence;
		private Label lblActivateLicenceHeadline;
		private Label lblActivateLicenceHint;
		/// <summary>
		/// panExpired, panAquired, panActivateTemp and panBuy are the status panels; SetGui makes
		/// exactly one of them visible per call.
		/// </summary>
		private VerticalLayoutPanel panExpired;
		private PictureBox pctExpired;
		private Label lblExpiredLicenceErrorHeadline;
		private Label lblExpiredLicenceMessage;
		private VerticalLayoutPanel panAquired;
		private Label lblExpiredLicenceErrorMessage;
		private Label lblAquiredHeadline;
		private PictureBox pctAquired;
		private VerticalLayoutPanel panActivateTemp;
		private PictureBox pctActivateTemp;
		private TextBox txtLicenceKey;
		/// <summary>
		/// A read-only, borderless TextBox used as a label, as is lblLicenceKey, so its text can be
		/// selected.
		/// </summary>
		private TextBox lblLicenceExpires;
		private Label lblFooterSubline;
		private Label lblFooterHeadline;
		private PictureBox pctFooter;
		private VerticalLayoutPanel panBuy;
		private Label lblBuyMessage;
		private Label lblBuyHeadline;
		private PictureBox pctBuy;
		private VerticalLayoutPanel panActivateLicence;
		private Panel panFooter;
		private LinkLabel lnkHelp;
		private PictureBox pctLicenceMiriroLogo;
		private PictureBox pctCommunity;
		private LinkLabel lnkCommunity;
		private TextBox lblLicenceKey;
		private LinkLabel lnkBuyAPro;
		private Label lblActivatLicenceKeyErrorMessage;

		public LicencePaneBak() {
			InitializeComponent();
		}

		public override void SetupPane(Microsoft.Office.Tools.CustomTaskPane pane) {
			base.SetupPane(pane);
			pane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;
			// The dock is locked to the right before the width is set.
			pane.DockPositionRestrict = Microsoft.Office.Core.MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;

			Pane.Width = 330;			
			SetGui();
			// This subscription must be paired with the removal in CleanUp, or the shared instance
			// keeps this pane alive and keeps calling it.
			PridaniaFactory.GetInstance<LicenceIntegrity>().Changed += OnLicenceChanged;
		}

		protected override void OnVisibleChanged(System.EventArgs e) {
			base.OnVisibleChanged(e);
			// Re-renders on every show or hide, so the pane reflects the current licence even
			// without a Changed event.
			SetGui();
		}

		protected override void CleanUp() {
			base.CleanUp();
			PridaniaFactory.GetInstance<LicenceIntegrity>().Changed -= OnLicenceChanged;
		}

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);
			VList_SetupSizePassed();
		}

		private void SetGui() {
			LicenceIntegrity instance = PridaniaFactory.GetInstance<LicenceIntegrity>();
			panBuy.Visible = false;
			panExpired.Visible = false;
			panAquired.Visible = false;
			panActivateTemp.Visible = false;

			// All status panels are moved onto panBuy's spot, so whichever one is shown appears in
			// the same place.
			panExpired.Location = panBuy.Location;
			panAquired.Location = panBuy.Location;
			panActivateTemp.Location = panBuy.Location;

			// reset license key input box if licence was refreshed.
			if(instance.IsAquired()) {
				txtLicenceKey.Text = string.Empty;
			}

			// Y position for the next block, the shown panel's bottom plus a 24 px gap; with the
			// designer values, panBuy at 62 with height 38 gives 124.
			int top = 0;
			switch(instance.Type) {
				// expired or invalid licence
				case LicenceIntegrity.LicenceType.Expired:
				case LicenceIntegrity.LicenceType.Invalid:
					// Expired or invalid is split by IsAquired: an acquired licence gets the panel
					// with DaysLeft filled into both texts.
					if(instance.IsAquired()) {
						panAquired.Visible = true;
						lblExpiredLicenceErrorHeadline.Text = string.Format(Localization.MiriroXls.Localization.ENT_LICENCE_LICENCE_EXPIRED_HEADLINE_N_DAYS_SINCE, instance.DaysLeft());
						lblExpiredLicenceErrorMessage.Text = string.Format(Localization.MiriroXls.Localization.ENT_LICENCE_BEST_PRACTICE_STORAGE_EXPIRED_LICENCE_MESSAGE_LONG, instance.DaysLeft());
						top = panAquired.Bottom + 24;
					} else {
						panExpired.Visible = true;
						top = panExpired.Bottom + 24;
					}
					break;
				// full or free licence
				case LicenceIntegrity.LicenceType.Full:
				case LicenceIntegrity.LicenceType.Free:
					panActivateTemp.Visible = true;
					lblLicenceKey.Text = string.Format(Localization.MiriroXls.Localization.ENT_LICENCE_YOUR_TEMP_LICENCE, instance.FriendlyType());
					lblLicenceExpires.Text = string.Format(Localization.MiriroXls.Localization.ENT_LICENCE_TEMP_LICENCE_ENDS, instance.ExpiredFriendly());
					top = panActivateTemp.Bottom + 24;
					break;
				// anything else
				default:
					panBuy.Visible = true;
					top = panBuy.Bottom + 24;
					break;
			}

			// layout controls.
			if(panActivateLicence.Visible) {
				panActivateLicence.Top = top;
			}

			// With the activation panel hidden the footer takes the gap twice, so in the 124
			// example it lands at 148.
			if(panActivateLicence.Visible) {
				panFooter.Top = panActivateLicence.Bottom;
			} else {
				panFooter.Top = top+24;
			}
		}

		private void OnLicenceChanged(LicenceIntegrity instance) {
			// Changed is not handled directly here; SetGui is passed to SafeInvoke, since it moves
			// and edits controls.
			SafeInvoke(SetGui);
		}

		private void TxtLicenceKey_TextChanged(object sender, System.EventArgs e) {
			// The activate link is clickable only while the key box holds a non-whitespace
			// character.
			lnkActivateLicenceKey.Enabled = !string.IsNullOrWhiteSpace(txtLicenceKey.Text);
		}

		private void LnkActivateLicenceKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			if(!string.IsNullOrWhiteSpace(txtLicenceKey.Text.Trim())) {
				// The untrimmed text is sent, so surrounding spaces reach ActivateLicence.
				string licenceKey = txtLicenceKey.Text;
				LicenceIntegrityResponse result = null;
				// The activation runs inside the modal wait form. The closure stores the response
				// in result, which is read once ShowFormModal returns.
				PridaniaWaitForm.ShowFormModal(() => {
					var instance = PridaniaFactory.GetInstance<LicenceIntegrity>();
					result = instance.ActivateLicence(licenceKey);
				}, null);
				// Every outcome makes the message label visible; an unlisted type shows it with
				// empty text.
				switch(result.Type) {
					case LicenceIntegrity.ActivationResultType.Success:
						lblActivatLicenceKeyErrorMessage.Text = Localization.MiriroXls.Localization.ENT_LICENCE_LICENCE_ADDED;
						lblActivatLicenceKeyErrorMessage.Visible = true;
						break;
					case LicenceIntegrity.ActivationResultType.RejectedByServer:
						lblActivatLicenceKeyErrorMessage.Text = Localization.MiriroXls.Localization.ENT_LICENCE_SERVER_REJECTED_ACTIVATION;
						lblActivatLicenceKeyErrorMessage.Visible = true;
						break;
					case LicenceIntegrity.ActivationResultType.UnhandledServerResponse:
						lblActivatLicenceKeyErrorMessage.Text = Localization.MiriroXls.Localization.ENT_LICENCE_SERVER_UNKNOWN_ERROR;
						lblActivatLicenceKeyErrorMessage.Visible = true;
						break;
					case LicenceIntegrity.ActivationResultType.NotFound:
						lblActivatLicenceKeyErrorMessage.Text = Localization.MiriroXls.Localization.ENT_LICENCE_INVALID_LICENCE_KEY;
						lblActivatLicenceKeyErrorMessage.Visible = true;
						break;
					case LicenceIntegrity.ActivationResultType.UnAccessible:
						lblActivatLicenceKeyErrorMessage.Text = Localization.MiriroXls.Localization.ENT_LICENCE_MANAGER_NOT_ACCESSIBLE;
						lblActivatLicenceKeyErrorMessage.Visible = true;
						break;
					default:
						lblActivatLicenceKeyErrorMessage.Text = string.Empty;
						lblActivatLicenceKeyErrorMessage.Visible = true;
						break;
				}
			}
		}

		private void TxtLicenceKey_KeyDown(object sender, KeyEventArgs e) {
			if(e.KeyCode == Keys.Return && !string.IsNullOrWhiteSpace(txtLicenceKey.Text)) {
				// Enter reuses the click path with null event args, which that handler never
				// reads.
				LnkActivateLicenceKey_LinkClicked(lnkActivateLicenceKey, null);
			}
		}

		private void LnkBuyAPro_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
		}

		private void LnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
		}

		private void LnkCommunity_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
		}

		/// <summary>
		/// Lays out the key row when the activation panel or pane resizes. For example, a box at
		/// top 37 with height 25 puts the link at 65. A 17 px link puts the message at 82, and the
		/// panel height follows the message bottom.
		/// </summary>
		private void VList_SetupSizePassed() {
			txtLicenceKey.Width = lblLicenceKey.Width;
			lblOr.Top = txtLicenceKey.Top + 3;
			lnkActivateLicenceKey.Top = txtLicenceKey.Bottom + 3;
			lnkActivateLicenceKey.Left = txtLicenceKey.Right - lnkActivateLicenceKey.Width;
			lblActivatLicenceKeyErrorMessage.Top = lnkActivateLicenceKey.Bottom;
			panActivateLicence.SetHeightSilent(lblActivatLicenceKeyErrorMessage.Bottom);
		}

		protected override void Dispose(bool disposing) {
			// components holds designer-created non-control components, so only they need explicit
			// disposal here; child controls go with base.Dispose.
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designer layout. The activate link starts disabled and the message label
		/// hidden. The key box's TextChanged and KeyDown and the link clicks go to the handlers
		/// above, and the activation panel's SetupSizePassed calls VList_SetupSizePassed.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicencePaneBak));
			this.lnkFooterLink = new LinkLabel();
			this.lblFooterInfo = new Label();
			this.lblFooterLink = new Label();
			this.lblFooterSubline = new Label();
			this.lblFooterHeadline = new Label();
			this.pctFooter = new PictureBox();
			this.panFooter = new Panel();
			this.lnkCommunity = new LinkLabel();
			this.pctCommunity = new PictureBox();
			this.lnkHelp = new LinkLabel();
			this.lnkBuyAPro = new LinkLabel();
			this.pctLicenceMiriroLogo = new PictureBox();
			this.panActivateLicence = new VerticalLayoutPanel();
			this.lblActivatLicenceKeyErrorMessage = new Label();
			this.lblActivateLicenceHint = new Label();
			this.pctActivateLicence = new PictureBox();
			this.lblActivateLicenceHeadline = new Label();
			this.txtLicenceKey = new TextBox();
			this.lblOr = new Label();
			this.lnkActivateLicenceKey = new LinkLabel();
			this.panBuy = new VerticalLayoutPanel();
			this.lblBuyMessage = new Label();
			this.lblBuyHeadline = new Label();
			this.pctBuy = new PictureBox();
			this.panActivateTemp = new VerticalLayoutPanel();
			this.lblLicenceKey = new TextBox();
			this.lblLicenceExpires = new TextBox();
			this.pctActivateTemp = new PictureBox();
			this.panAquired = new VerticalLayoutPanel();
			this.lblExpiredLicenceErrorMessage = new Label();
			this.lblAquiredHeadline = new Label();
			this.pctAquired = new PictureBox();
			this.panExpired = new VerticalLayoutPanel();
			this.lblExpiredLicenceMessage = new Label();
			this.lblExpiredLicenceErrorHeadline = new Label();
			this.pctExpired = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pctFooter)).BeginInit();
			this.panFooter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctCommunity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pctLicenceMiriroLogo)).BeginInit();
			this.panActivateLicence.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctActivateLicence)).BeginInit();
			this.panBuy.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctBuy)).BeginInit();
			this.panActivateTemp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctActivateTemp)).BeginInit();
			this.panAquired.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctAquired)).BeginInit();
			this.panExpired.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctExpired)).BeginInit();
			this.SuspendLayout();
			// 
			// lnkFooterLink
			// 
			this.lnkFooterLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lnkFooterLink.AutoSize = true;
			this.lnkFooterLink.Location = new Point(157, 765);
			this.lnkFooterLink.Name = "lnkFooterLink";
			this.lnkFooterLink.Size = new Size(115, 17);
			this.lnkFooterLink.TabIndex = 3;
			this.lnkFooterLink.TabStop = true;
			this.lnkFooterLink.Text = string.Empty;
			this.lnkFooterLink.Visible = false;
			// 
			// lblFooterInfo
			// 
			this.lblFooterInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblFooterInfo.AutoSize = true;
			this.lblFooterInfo.ForeColor = Color.DimGray;
			this.lblFooterInfo.Location = new Point(65, 738);
			this.lblFooterInfo.Name = "lblFooterInfo";
			this.lblFooterInfo.Size = new Size(118, 17);
			this.lblFooterInfo.TabIndex = 4;
			this.lblFooterInfo.Text = string.Empty;
			this.lblFooterInfo.Visible = false;
			// 
			// lblFooterLink
			// 
			this.lblFooterLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblFooterLink.AutoSize = true;
			this.lblFooterLink.ForeColor = Color.DimGray;
			this.lblFooterLink.Location = new Point(65, 765);
			this.lblFooterLink.Name = "lblFooterLink";
			this.lblFooterLink.Size = new Size(87, 17);
			this.lblFooterLink.TabIndex = 5;
			this.lblFooterLink.Text = string.Empty;
			this.lblFooterLink.Visible = false;
			// 
			// lblFooterSubline
			// 
			this.lblFooterSubline.AutoSize = true;
			this.lblFooterSubline.Font = new Font(this.Font.FontFamily, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
			this.lblFooterSubline.ForeColor = Color.Gray;
			this.lblFooterSubline.Location = new Point(47, 22);
			this.lblFooterSubline.Name = "lblFooterSubline";
			this.lblFooterSubline.Size = new Size(37, 13);
			this.lblFooterSubline.TabIndex = 16;
			this.lblFooterSubline.Text = string.Empty;
			// 
			// lblFooterHeadline
			// 
			this.lblFooterHeadline.AutoSize = true;
			this.lblFooterHeadline.ForeColor = Color.DimGray;
			this.lblFooterHeadline.Location = new Point(46, 4);
			this.lblFooterHeadline.Name = "lblFooterHeadline";
			this.lblFooterHeadline.Size = new Size(85, 17);
			this.lblFooterHeadline.TabIndex = 15;
			this.lblFooterHeadline.Text = string.Empty;
			// 
			// pctFooter
			// 
			this.pctFooter.BackgroundImage = ((Image)(resources.GetObject("pctFooter.BackgroundImage")));
			this.pctFooter.Location = new Point(0, 3);
			this.pctFooter.Name = "pctFooter";
			this.pctFooter.Size = new Size(32, 32);
			this.pctFooter.TabIndex = 14;
			this.pctFooter.TabStop = false;
			// 
			// panFooter
			// 
			this.panFooter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.panFooter.Controls.Add(this.lnkCommunity);
			this.panFooter.Controls.Add(this.pctCommunity);
			this.panFooter.Controls.Add(this.lnkHelp);
			this.panFooter.Controls.Add(this.pctFooter);
			this.panFooter.Controls.Add(this.lblFooterHeadline);
			this.panFooter.Controls.Add(this.lnkBuyAPro);
			this.panFooter.Controls.Add(this.lblFooterSubline);
			this.panFooter.Location = new Point(15, 495);
			this.panFooter.Name = "panFooter";
			this.panFooter.Size = new Size(248, 242);
			this.panFooter.TabIndex = 21;
			this.panFooter.Visible = false;
			// 
			// lnkCommunity
			// 
			this.lnkCommunity.AutoSize = true;
			this.lnkCommunity.Location = new Point(48, 53);
			this.lnkCommunity.Name = "lnkCommunity";
			this.lnkCommunity.Size = new Size(153, 17);
			this.lnkCommunity.TabIndex = 24;
			this.lnkCommunity.TabStop = true;
			this.lnkCommunity.Text = string.Empty;
			this.lnkCommunity.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LnkCommunity_LinkClicked);
			// 
			// pctCommunity
			// 
			this.pctCommunity.BackgroundImage = ((Image)(resources.GetObject("pctCommunity.BackgroundImage")));
			this.pctCommunity.Location = new Point(27, 56);
			this.pctCommunity.Name = "pctCommunity";
			this.pctCommunity.Size = new Size(16, 16);
			this.pctCommunity.TabIndex = 23;
			this.pctCommunity.TabStop = false;
			// 
			// lnkHelp
			// 
			this.lnkHelp.AutoSize = true;
			this.lnkHelp.Location = new Point(49, 120);
			this.lnkHelp.Name = "lnkHelp";
			this.lnkHelp.Size = new Size(106, 17);
			this.lnkHelp.TabIndex = 19;
			this.lnkHelp.TabStop = true;
			this.lnkHelp.Text = string.Empty;
			this.lnkHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LnkHelp_LinkClicked);
			// 
			// lnkBuyAPro
			// 
			this.lnkBuyAPro.AutoSize = true;
			this.lnkBuyAPro.Location = new Point(49, 86);
			this.lnkBuyAPro.Name = "lnkBuyAPro";
			this.lnkBuyAPro.Size = new Size(169, 17);
			this.lnkBuyAPro.TabIndex = 18;
			this.lnkBuyAPro.TabStop = true;
			this.lnkBuyAPro.Text = string.Empty;
			this.lnkBuyAPro.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LnkBuyAPro_LinkClicked);
			// 
			// pctLicenceMiriroLogo
			// 
			this.pctLicenceMiriroLogo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.pctLicenceMiriroLogo.BackgroundImage = ((Image)(resources.GetObject("pctLicenceMiriroLogo.BackgroundImage")));
			this.pctLicenceMiriroLogo.BackgroundImageLayout = ImageLayout.Stretch;
			this.pctLicenceMiriroLogo.Location = new Point(17, 21);
			this.pctLicenceMiriroLogo.MaximumSize = new Size(213, 31);
			this.pctLicenceMiriroLogo.MinimumSize = new Size(213, 31);
			this.pctLicenceMiriroLogo.Name = "pctLicenceMiriroLogo";
			this.pctLicenceMiriroLogo.Size = new Size(213, 31);
			this.pctLicenceMiriroLogo.TabIndex = 22;
			this.pctLicenceMiriroLogo.TabStop = false;
			// 
			// panActivateLicence
			// 
			this.panActivateLicence.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.panActivateLicence.Controls.Add(this.lblActivatLicenceKeyErrorMessage);
			this.panActivateLicence.Controls.Add(this.lblActivateLicenceHint);
			this.panActivateLicence.Controls.Add(this.pctActivateLicence);
			this.panActivateLicence.Controls.Add(this.lblActivateLicenceHeadline);
			this.panActivateLicence.Controls.Add(this.txtLicenceKey);
			this.panActivateLicence.Controls.Add(this.lblOr);
			this.panActivateLicence.Controls.Add(this.lnkActivateLicenceKey);
			this.panActivateLicence.LeftIndex = 48;
			this.panActivateLicence.Location = new Point(15, 329);
			this.panActivateLicence.Name = "panActivateLicence";
			this.panActivateLicence.SetupBottom = false;
			this.panActivateLicence.Size = new Size(249, 152);
			this.panActivateLicence.TabIndex = 20;
			this.panActivateLicence.SetupSizePassed += new Action(this.VList_SetupSizePassed);
			// 
			// lblActivatLicenceKeyErrorMessage
			// 
			this.lblActivatLicenceKeyErrorMessage.ForeColor = Color.Red;
			this.lblActivatLicenceKeyErrorMessage.Location = new Point(47, 102);
			this.lblActivatLicenceKeyErrorMessage.Name = "lblActivatLicenceKeyErrorMessage";
			this.lblActivatLicenceKeyErrorMessage.Size = new Size(201, 46);
			this.lblActivatLicenceKeyErrorMessage.TabIndex = 13;
			this.lblActivatLicenceKeyErrorMessage.Text = Localization.MiriroXls.Localization.ENT_LICENCE_SERVER_UNKNOWN_ERROR;
			this.lblActivatLicenceKeyErrorMessage.Visible = false;
			// 
			// lblActivateLicenceHint
			// 
			this.lblActivateLicenceHint.AutoSize = true;
			this.lblActivateLicenceHint.Font = new Font(this.Font.FontFamily, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
			this.lblActivateLicenceHint.ForeColor = Color.Gray;
			this.lblActivateLicenceHint.Location = new Point(48, 19);
			this.lblActivateLicenceHint.Name = "lblActivateLicenceHint";
			this.lblActivateLicenceHint.Size = new Size(156, 13);
			this.lblActivateLicenceHint.TabIndex = 8;
			this.lblActivateLicenceHint.Text = string.Empty;
			// 
			// pctActivateLicence
			// 
			this.pctActivateLicence.BackgroundImage = ((Image)(resources.GetObject("pctActivateLicence.BackgroundImage")));
			this.pctActivateLicence.Location = new Point(0, 4);
			this.pctActivateLicence.Name = "pctActivateLicence";
			this.pctActivateLicence.Size = new Size(32, 32);
			this.pctActivateLicence.TabIndex = 6;
			this.pctActivateLicence.TabStop = false;
			// 
			// lblActivateLicenceHeadline
			// 
			this.lblActivateLicenceHeadline.AutoSize = true;
			this.lblActivateLicenceHeadline.ForeColor = Color.DimGray;
			this.lblActivateLicenceHeadline.Location = new Point(48, 1);
			this.lblActivateLicenceHeadline.Name = "lblActivateLicenceHeadline";
			this.lblActivateLicenceHeadline.Size = new Size(110, 17);
			this.lblActivateLicenceHeadline.TabIndex = 7;
			this.lblActivateLicenceHeadline.Text = string.Empty;
			// 
			// txtLicenceKey
			// 
			this.txtLicenceKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtLicenceKey.Location = new Point(48, 37);
			this.txtLicenceKey.Name = "txtLicenceKey";
			this.txtLicenceKey.Size = new Size(177, 25);
			this.txtLicenceKey.TabIndex = 12;
			this.txtLicenceKey.TextChanged += new EventHandler(this.TxtLicenceKey_TextChanged);
			this.txtLicenceKey.KeyDown += new KeyEventHandler(this.TxtLicenceKey_KeyDown);
			// 
			// lblOr
			// 
			this.lblOr.AutoSize = true;
			this.lblOr.Location = new Point(0, 44);
			this.lblOr.Name = "lblOr";
			this.lblOr.Size = new Size(29, 17);
			this.lblOr.TabIndex = 0;
			this.lblOr.Text = string.Empty;
			// 
			// lnkActivateLicenceKey
			// 
			this.lnkActivateLicenceKey.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lnkActivateLicenceKey.AutoSize = true;
			this.lnkActivateLicenceKey.Enabled = false;
			this.lnkActivateLicenceKey.Location = new Point(175, 72);
			this.lnkActivateLicenceKey.Name = "lnkActivateLicenceKey";
			this.lnkActivateLicenceKey.Size = new Size(48, 17);
			this.lnkActivateLicenceKey.TabIndex = 2;
			this.lnkActivateLicenceKey.TabStop = true;
			this.lnkActivateLicenceKey.Text = string.Empty;
			this.lnkActivateLicenceKey.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LnkActivateLicenceKey_LinkClicked);
			// 
			// panBuy
			// 
			this.panBuy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.panBuy.BottomPadding = 5;
			this.panBuy.Controls.Add(this.lblBuyMessage);
			this.panBuy.Controls.Add(this.lblBuyHeadline);
			this.panBuy.Controls.Add(this.pctBuy);
			this.panBuy.LeftIndex = 46;
			this.panBuy.Location = new Point(15, 62);
			this.panBuy.Name = "panBuy";
			this.panBuy.Size = new Size(249, 38);
			this.panBuy.TabIndex = 19;
			// 
			// lblBuyMessage
			// 
			this.lblBuyMessage.AutoSize = true;
			this.lblBuyMessage.ForeColor = Color.Red;
			this.lblBuyMessage.Location = new Point(46, 20);
			this.lblBuyMessage.Name = "lblBuyMessage";
			this.lblBuyMessage.Size = new Size(169, 17);
			this.lblBuyMessage.TabIndex = 12;
			this.lblBuyMessage.Text = string.Empty;
			// 
			// lblBuyHeadline
			// 
			this.lblBuyHeadline.AutoSize = true;
			this.lblBuyHeadline.Location = new Point(46, 2);
			this.lblBuyHeadline.Name = "lblBuyHeadline";
			this.lblBuyHeadline.Size = new Size(152, 17);
			this.lblBuyHeadline.TabIndex = 11;
			this.lblBuyHeadline.Text = string.Empty;
			// 
			// pctBuy
			// 
			this.pctBuy.BackgroundImage = ((Image)(resources.GetObject("pctBuy.BackgroundImage")));
			this.pctBuy.Location = new Point(0, 0);
			this.pctBuy.Name = "pctBuy";
			this.pctBuy.Size = new Size(32, 32);
			this.pctBuy.TabIndex = 10;
			this.pctBuy.TabStop = false;
			// 
			// panActivateTemp
			// 
			this.panActivateTemp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.panActivateTemp.BottomPadding = 5;
			this.panActivateTemp.Controls.Add(this.lblLicenceKey);
			this.panActivateTemp.Controls.Add(this.lblLicenceExpires);
			this.panActivateTemp.Controls.Add(this.pctActivateTemp);
			this.panActivateTemp.LeftIndex = 49;
			this.panActivateTemp.Location = new Point(15, 223);
			this.panActivateTemp.Name = "panActivateTemp";
			this.panActivateTemp.Size = new Size(249, 40);
			this.panActivateTemp.TabIndex = 11;
			// 
			// lblLicenceKey
			// 
			this.lblLicenceKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblLicenceKey.BorderStyle = BorderStyle.None;
			this.lblLicenceKey.Location = new Point(49, 4);
			this.lblLicenceKey.Name = "lblLicenceKey";
			this.lblLicenceKey.ReadOnly = true;
			this.lblLicenceKey.Size = new Size(176, 18);
			this.lblLicenceKey.TabIndex = 14;
			this.lblLicenceKey.Text = string.Empty;
			// 
			// lblLicenceExpires
			// 
			this.lblLicenceExpires.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblLicenceExpires.BorderStyle = BorderStyle.None;
			this.lblLicenceExpires.Location = new Point(49, 22);
			this.lblLicenceExpires.Name = "lblLicenceExpires";
			this.lblLicenceExpires.ReadOnly = true;
			this.lblLicenceExpires.Size = new Size(178, 18);
			this.lblLicenceExpires.TabIndex = 13;
			this.lblLicenceExpires.Text = string.Empty;
			// 
			// pctActivateTemp
			// 
			this.pctActivateTemp.BackgroundImage = ((Image)(resources.GetObject("pctActivateTemp.BackgroundImage")));
			this.pctActivateTemp.Location = new Point(0, 0);
			this.pctActivateTemp.Name = "pctActivateTemp";
			this.pctActivateTemp.Size = new Size(32, 32);
			this.pctActivateTemp.TabIndex = 10;
			this.pctActivateTemp.TabStop = false;
			// 
			// panAquired
			// 
			this.panAquired.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.panAquired.BottomPadding = 5;
			this.panAquired.Controls.Add(this.lblExpiredLicenceErrorMessage);
			this.panAquired.Controls.Add(this.lblAquiredHeadline);
			this.panAquired.Controls.Add(this.pctAquired);
			this.panAquired.LeftIndex = 46;
			this.panAquired.Location = new Point(15, 168);
			this.panAquired.Name = "panAquired";
			this.panAquired.Size = new Size(249, 38);
			this.panAquired.TabIndex = 10;
			// 
			// lblExpiredLicenceErrorMessage
			// 
			this.lblExpiredLicenceErrorMessage.AutoSize = true;
			this.lblExpiredLicenceErrorMessage.ForeColor = Color.Blue;
			this.lblExpiredLicenceErrorMessage.Location = new Point(46, 20);
			this.lblExpiredLicenceErrorMessage.Name = "lblExpiredLicenceErrorMessage";
			this.lblExpiredLicenceErrorMessage.Size = new Size(78, 17);
			this.lblExpiredLicenceErrorMessage.TabIndex = 12;
			this.lblExpiredLicenceErrorMessage.Text = string.Empty;
			// 
			// lblAquiredHeadline
			// 
			this.lblAquiredHeadline.AutoSize = true;
			this.lblAquiredHeadline.Location = new Point(46, 2);
			this.lblAquiredHeadline.Name = "lblAquiredHeadline";
			this.lblAquiredHeadline.Size = new Size(125, 17);
			this.lblAquiredHeadline.TabIndex = 11;
			this.lblAquiredHeadline.Text = string.Empty;
			// 
			// pctAquired
			// 
			this.pctAquired.BackgroundImage = ((Image)(resources.GetObject("pctAquired.BackgroundImage")));
			this.pctAquired.Location = new Point(0, 0);
			this.pctAquired.Name = "pctAquired";
			this.pctAquired.Size = new Size(32, 32);
			this.pctAquired.TabIndex = 10;
			this.pctAquired.TabStop = false;
			// 
			// panExpired
			// 
			this.panExpired.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.panExpired.BottomPadding = 5;
			this.panExpired.Controls.Add(this.lblExpiredLicenceMessage);
			this.panExpired.Controls.Add(this.lblExpiredLicenceErrorHeadline);
			this.panExpired.Controls.Add(this.pctExpired);
			this.panExpired.LeftIndex = 46;
			this.panExpired.Location = new Point(15, 115);
			this.panExpired.Name = "panExpired";
			this.panExpired.Size = new Size(249, 38);
			this.panExpired.TabIndex = 9;
			// 
			// lblExpiredLicenceMessage
			// 
			this.lblExpiredLicenceMessage.AutoSize = true;
			this.lblExpiredLicenceMessage.ForeColor = Color.Red;
			this.lblExpiredLicenceMessage.Location = new Point(46, 20);
			this.lblExpiredLicenceMessage.Name = "lblExpiredLicenceMessage";
			this.lblExpiredLicenceMessage.Size = new Size(147, 17);
			this.lblExpiredLicenceMessage.TabIndex = 12;
			this.lblExpiredLicenceMessage.Text = string.Empty;
			// 
			// lblExpiredLicenceErrorHeadline
			// 
			this.lblExpiredLicenceErrorHeadline.AutoSize = true;
			this.lblExpiredLicenceErrorHeadline.Location = new Point(46, 2);
			this.lblExpiredLicenceErrorHeadline.Name = "lblExpiredLicenceErrorHeadline";
			this.lblExpiredLicenceErrorHeadline.Size = new Size(125, 17);
			this.lblExpiredLicenceErrorHeadline.TabIndex = 11;
			this.lblExpiredLicenceErrorHeadline.Text = string.Empty;
			// 
			// pctExpired
			// 
			this.pctExpired.BackgroundImage = ((Image)(resources.GetObject("pctExpired.BackgroundImage")));
			this.pctExpired.Location = new Point(0, 0);
			this.pctExpired.Name = "pctExpired";
			this.pctExpired.Size = new Size(32, 32);
			this.pctExpired.TabIndex = 10;
			this.pctExpired.TabStop = false;
			// 
			// LicencePaneBak
			// 
			this.AutoScaleDimensions = new SizeF(7F, 17F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.pctLicenceMiriroLogo);
			this.Controls.Add(this.panFooter);
			this.Controls.Add(this.panActivateLicence);
			this.Controls.Add(this.panBuy);
			this.Controls.Add(this.panActivateTemp);
			this.Controls.Add(this.panAquired);
			this.Controls.Add(this.panExpired);
			this.Controls.Add(this.lblFooterLink);
			this.Controls.Add(this.lblFooterInfo);
			this.Controls.Add(this.lnkFooterLink);
			this.Name = "LicencePaneBak";
			this.Size = new Size(316, 796);
			((System.ComponentModel.ISupportInitialize)(this.pctFooter)).EndInit();
			this.panFooter.ResumeLayout(false);
			this.panFooter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctCommunity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pctLicenceMiriroLogo)).EndInit();
			this.panActivateLicence.ResumeLayout(false);
			this.panActivateLicence.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctActivateLicence)).EndInit();
			this.panBuy.ResumeLayout(false);
			this.panBuy.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctBuy)).EndInit();
			this.panActivateTemp.ResumeLayout(false);
			this.panActivateTemp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctActivateTemp)).EndInit();
			this.panAquired.ResumeLayout(false);
			this.panAquired.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctAquired)).EndInit();
			this.panExpired.ResumeLayout(false);
			this.panExpired.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pctExpired)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

/*
 * Shows a license-information dialog and records how it was closed in Controller's shared
 * application status code. The message is Controller's status message, or localized text when that
 * is empty. The constructor resets the status code to in-progress, the Close button sets it to
 * close, and the closing handler fills it in when nothing else has. The window position is saved
 * to Controller on close and restored on load, so the next instance reopens where this one was
 * left.
 */
using System;


using System.ComponentModel;

using System.Drawing;


using System.Resources;


using System.Windows.Forms;



namespace BririTra

{
    public partial class FrmLicenseInfo : Form

    {

        private IContainer components;

        private PictureBox pbLogo;

        private GroupBox groupBox1;

        private Label lblMessage;

        private Button btnHelp;

        private Button btnClose;

        public FrmLicenseInfo()

        {

            InitializeComponent();

            // Runs after InitializeComponent, which otherwise overwrites these with placeholder
            // keys.
            this.Text = Controller.GetText("LicenseInfo");

            // A null or empty status message falls back to the generic localized license text.
            lblMessage.Text = string.IsNullOrEmpty(Controller.STATUS_MESSAGE) ? Controller.GetText("LicenseInfoText") : Controller.STATUS_MESSAGE;

            btnHelp.Text = Controller.GetButtonText("ButtonHelp");

            btnClose.Text = Controller.GetButtonText("ButtonClose");

            this.Load += new EventHandler(FrmLicenseInfo_Load);

            this.FormClosing += new FormClosingEventHandler(FrmLicenseInfo_FormClosing);

            // Reset on each construction so the closing handler can tell whether this instance
            // already set a code.
            Controller.APPLICATION_STATUS_CODE = Controller.STATUS_IN_PROGRESS;

        }

        private void FrmLicenseInfo_Load(object sender, EventArgs e)

        {

            Point formLocation = Controller.FORM_LOCATION;

            // A saved position is used only when both X and Y are nonzero, so a dialog last left
            // at the left or top screen edge reopens centred instead.
            if (formLocation.X != 0 && formLocation.Y != 0)

            {

                this.Location = Controller.FORM_LOCATION;

            }

        }

        private void btnHelp_Click(object sender, EventArgs e)

        {

            Controller.GoToHelp();

        }

        private void btnClose_Click(object sender, EventArgs e)

        {

            // The code is set before Close so the closing handler finds it already set and leaves
            // it unchanged.
            Controller.APPLICATION_STATUS_CODE = Controller.STATUS_CLOSE;

            base.Close();

        }

        private void FrmLicenseInfo_FormClosing(object sender, FormClosingEventArgs e)

        {

            // Saved on every close so the next instance's Load handler can restore it.
            Controller.FORM_LOCATION = this.Location;

            // Zero means no button set a code, as when the title-bar close or Alt+F4 is used; this
            // makes every way of closing report 5.
            if (Controller.APPLICATION_STATUS_CODE == Controller.STATUS_IN_PROGRESS)

            {

                Controller.APPLICATION_STATUS_CODE = Controller.STATUS_CLOSE;

            }

        }

        protected override void Dispose(bool disposing)

        {

            if (disposing && components != null)

            {

                components.Dispose();

            }

            base.Dispose(disposing);

        }

        /// <summary>
        /// Layout is suspended while the controls are built, so positions and sizes take effect in
        /// one pass. The logo image and window icon come from the form's embedded resources.
        /// </summary>
        private void InitializeComponent()

        {

            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FrmLicenseInfo));

            pbLogo = new PictureBox();

            groupBox1 = new GroupBox();

            lblMessage = new Label();

            btnHelp = new Button();

            btnClose = new Button();

            ((ISupportInitialize)pbLogo).BeginInit();

            groupBox1.SuspendLayout();

            this.SuspendLayout();

            pbLogo.Image = (Image)componentResourceManager.GetObject("pbLogo.Image");

            pbLogo.Location = new Point(26, 28);

            pbLogo.Name = "pbLogo";

            pbLogo.Size = new Size(86, 86);

            pbLogo.SizeMode = PictureBoxSizeMode.Zoom;

            pbLogo.TabIndex = 1;

            pbLogo.TabStop = false;

            groupBox1.Controls.Add(lblMessage);

            groupBox1.Controls.Add(pbLogo);

            groupBox1.Location = new Point(13, 10);

            groupBox1.Name = "groupBox1";

            groupBox1.Size = new Size(544, 141);

            groupBox1.TabIndex = 0;

            groupBox1.TabStop = false;

            lblMessage.Location = new Point(145, 28);

            lblMessage.Name = "lblMessage";

            lblMessage.Size = new Size(372, 86);

            lblMessage.TabIndex = 2;

            lblMessage.Text = "LicenseInfoText";

            btnHelp.Location = new Point(14, 160);

            btnHelp.Name = "btnHelp";

            btnHelp.Size = new Size(75, 23);

            btnHelp.TabIndex = 2;

            btnHelp.Text = "ButtonHelp";

            btnHelp.UseVisualStyleBackColor = true;

            btnHelp.Click += btnHelp_Click;

            btnClose.DialogResult = DialogResult.Cancel;

            btnClose.Location = new Point(481, 160);

            btnClose.Name = "btnClose";

            btnClose.Size = new Size(75, 23);

            btnClose.TabIndex = 3;

            btnClose.Text = "ButtonClose";

            btnClose.UseVisualStyleBackColor = true;

            btnClose.Click += btnClose_Click;

            AutoScaleDimensions = new SizeF(96f, 96f);

            this.AutoScaleMode = AutoScaleMode.Dpi;

            ClientSize = new Size(569, 194);

            Controls.Add(btnClose);

            Controls.Add(btnHelp);

            Controls.Add(groupBox1);

            FormBorderStyle = FormBorderStyle.FixedSingle;

            Icon = (Icon)componentResourceManager.GetObject("$this.Icon");

            MaximizeBox = false;

            MinimizeBox = false;

            this.Name = "LicenseInfo";

            StartPosition = FormStartPosition.CenterScreen;

            Text = "LicenseInfo";

            ((ISupportInitialize)pbLogo).EndInit();

            groupBox1.ResumeLayout(false);

            this.ResumeLayout(false);

        }

    }

}

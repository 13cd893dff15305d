/*
 * Runs the proxy-settings dialog, using the static Controller as its model and status channel. The
 * constructor loads localized texts, adds a message label over the input area of each group box,
 * fills the fields from Controller and sets the status to in progress. Each checkbox shows either
 * its input fields or the message label. Test applies the form's values to Controller, pings the
 * service and then reads the stored settings back from the registry. OK applies the values and
 * saves them to the registry. Closing records the form position, and the next Load restores it.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.ServiceModel;
using BririTra.SharedCode.Licensing;

namespace BririTra
{
  public class FrmCredentials : Form
  {
    #region Variables Declaration
    /// <summary>
    /// Set by tbPort_KeyDown and read by tbPort_KeyPress for the same keystroke. It is cleared at
    /// the start of each KeyDown, so a rejected key does not block the next one.
    /// </summary>
    private bool bNonNumberEnteredInPort;

    private Label lblMessageServer;
    private Label lblMessageCredentials;
    private System.ComponentModel.IContainer components;
    private Button btnOK;
    private GroupBox gbProxyServer;
    private Label lblServer;
    private Label lblPassword;
    private Label lblUser;
    private TextBox tbServer;
    private TextBox tbUser;
    private TextBox tbPassword;
    private TextBox tbPort;
    private Label lblPort;
    private CheckBox cbUseProxy;
    private Button btnTestConnection;
    private GroupBox gbProxyCredentials;
    private CheckBox cbUseCredentials;
    #endregion

    #region Constructor
    public FrmCredentials()
    {
      int x;
      int y;
      System.Drawing.Size MessageSize;
      System.Drawing.Point ControlLocation;

      //
      // Required for Windows Form Designer support
      //
      this.InitializeComponent();

      //
      // Add any constructor code after InitializeComponent call
      //
      //
      // Reset Controls data
      //
      this.Text = Controller.GetText(ControlsText.FrmCredentials);
      this.gbProxyServer.Text = Controller.GetText(ControlsText.gbProxyServer);
      this.gbProxyCredentials.Text = Controller.GetText(ControlsText.gbProxyCredentials);
      this.btnTestConnection.Text = Controller.GetButtonText(ButtonsControls.BtnTestConnection);
      this.btnOK.Text = Controller.GetButtonText(ButtonsControls.BtnOK);
      this.cbUseProxy.Text = Controller.GetText(ControlsText.cbUseProxy);
      this.cbUseCredentials.Text = Controller.GetText(ControlsText.cbUseCredentials);
      // A colon is appended here, so localized label texts must not end in one.
      lblServer.Text = Controller.GetText(ControlsText.lblServer) + ":";
      lblPort.Text = Controller.GetText(ControlsText.lblPort) + ":";
      lblUser.Text = Controller.GetText(ControlsText.lblUser) + ":";
      lblPassword.Text = Controller.GetText(ControlsText.lblPassword) + ":";

      this.Load += new System.EventHandler(this.FrmCredentials_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmCredentials_FormClosing);

      //Label Error to ProxyServer GroupBox
      this.lblMessageServer = new Label();
      // The message label sits at the first field label's position and fills the rest of the group
      // box, less a 10-pixel margin. With the designer sizes, the box is 259x99 and lblServer is
      // at (6,45), giving a label of 243x44 that covers the server and port rows.
      MessageSize = new System.Drawing.Size(this.gbProxyServer.Size.Width, this.gbProxyServer.Size.Height);
      this.lblMessageServer.Text = Controller.GetText(ControlsText.lblMessageServer);
      ControlLocation = this.lblServer.Location;
      x = ControlLocation.X;
      y = ControlLocation.Y;
      MessageSize.Width -= x + 10;
      MessageSize.Height -= y + 10;
      this.lblMessageServer.Location = new System.Drawing.Point(x, y);
      this.lblMessageServer.Size = new System.Drawing.Size(MessageSize.Width, MessageSize.Height);
      this.gbProxyServer.Controls.Add(lblMessageServer);

      //Label Error and Normal Credentials to ProxyCredentials GroupBox
      this.lblMessageCredentials = new Label();
      MessageSize = new System.Drawing.Size(this.gbProxyCredentials.Size.Width, this.gbProxyCredentials.Size.Height);
      ControlLocation = this.lblUser.Location;
      x = ControlLocation.X;
      y = ControlLocation.Y;
      MessageSize.Width -= x + 10;
      MessageSize.Height -= y + 10;
      this.lblMessageCredentials.Text = Controller.GetText(ControlsText.lblMessageCredentials);
      this.lblMessageCredentials.Location = new System.Drawing.Point(x, y);
      this.lblMessageCredentials.Size = new System.Drawing.Size(MessageSize.Width, MessageSize.Height);
      this.gbProxyCredentials.Controls.Add(lblMessageCredentials);

      //ProxyServer
      this.cbUseProxy.Checked = Controller.USE_PROXY;
      tbServer.Text = Controller.PROXY_SERVER;
      // A stored port of 0 shows as "0" rather than an empty box.
      tbPort.Text = Controller.PROXY_PORT.ToString();

      //ProxyCredentials
      this.cbUseCredentials.Checked = Controller.USE_CREDENTIALS;
      tbUser.Text = Controller.PROXY_USER_NAME;
      tbPassword.Text = Controller.PROXY_PASSWORD;

      // FormClosing checks this value, so it must be set before the form can close.
      Controller.APPLICATION_STATUS_CODE = Controller.STATUS_IN_PROGRESS;

      // Runs after the message labels are created, because the toggles set their Visible property.
      EnableControlsProxyServer(Controller.USE_PROXY);
      if (Controller.USE_PROXY)
        this.tbServer.Focus();
      EnableControlsProxyCredentials(Controller.USE_CREDENTIALS);
    } //constructor
    #endregion Constructor

    #region Event Handlers
    private void FrmCredentials_Load(object sender, EventArgs e)
    {
      System.Drawing.Point FormLocation;

      // Position (0,0) counts as "not stored". A position with either coordinate at 0, such as
      // (0,250), is also ignored, and the form keeps its CenterScreen start position.
      FormLocation = Controller.FORM_LOCATION;
      if ((FormLocation.X != 0) && (FormLocation.Y != 0))
        this.Location = Controller.FORM_LOCATION;
    } //FrmCredentials_Load

    private void FrmCredentials_FormClosing(object sender, FormClosingEventArgs e)
    {
      //Track Form Position
      Controller.FORM_LOCATION = this.Location;
      // Only the in-progress status set by the constructor is turned into close. Any other status
      // already set when the form closes is left as it is.
      if (Controller.APPLICATION_STATUS_CODE == Controller.STATUS_IN_PROGRESS)
      {
        Controller.APPLICATION_STATUS_CODE = Controller.STATUS_CLOSE;
      }
    } //FrmCredentials_FormClosing

    private void btnOK_Click(object sender, EventArgs e)
    {
      int iPort;

      iPort = this.GetPort();
      // Applies the values and persists them. The status is set to close before Close(), so
      // FormClosing finds it no longer in progress.
      Controller.SetProxyData(this.cbUseProxy.Checked, this.tbServer.Text, iPort, this.cbUseCredentials.Checked, this.tbUser.Text, this.tbPassword.Text);
      Controller.SaveProxySettingsToRegistry();
      Controller.APPLICATION_STATUS_CODE = Controller.STATUS_CLOSE;
      this.Close();
    }

    private void btnTestConnection_Click(object sender, EventArgs e)
    {
      string sCaption;

      BIMcollabIDServiceClient client = new BIMcollabIDServiceClient();
      int iPort;
      iPort = this.GetPort();
      // The form's values are applied to Controller before the ping, so the test uses what is
      // typed, not what is saved.
      Controller.SetProxyData(this.cbUseProxy.Checked, this.tbServer.Text, iPort, this.cbUseCredentials.Checked, this.tbUser.Text, this.tbPassword.Text);
      bool bSuccess = client.PingEndpoint();
      sCaption = Controller.GetText(ControlsText.FrmCredentials);
      if (bSuccess)
        MessageBox.Show(Controller.GetText(ControlsText.lblMessageTestCredentialsSuccessful), sCaption);
      else
      {
        MessageBox.Show(
          Controller.GetText(ControlsText.lblMessageTestCredentials, new object[] { "license server" }) +
          Controller.GetText(ControlsText.lblMessageTestCredentialsFailed), sCaption);
        // A failed test shows two message boxes one after the other.
        MessageBox.Show(Controller.GetText(ControlsText.lblMessageTestCredentialsCheckSettings), sCaption);
      }

      //Retrieve Proxy Configuration if Configured from Registry
      Controller.GetProxySettingsFromRegistry(true, false);
    }

    private void tbPort_KeyDown(object sender, KeyEventArgs e)
    {
      this.bNonNumberEnteredInPort = false;

      // Ctrl+V is judged by the clipboard contents instead of the V key. For example, " 8080 "
      // trims and parses, so the paste proceeds, while "abc" sets the flag. The early return skips
      // the digit check below, which would otherwise flag V.
      if ((e.KeyCode == Keys.V) && (e.Modifiers == Keys.Control))
      {
        string text = Clipboard.GetText();
        if (!int.TryParse(text.Trim(), out _))
          this.bNonNumberEnteredInPort = true;
        return;
      }

      // Top-row digits, keypad digits and Backspace pass. Any other key sets the flag, and
      // KeyPress then discards any character it produces.
      if (!((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9)) &&
          !((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9)) &&
          (e.KeyCode != Keys.Back))
      {
        this.bNonNumberEnteredInPort = true;
      }

      // Catches Shift with a digit key, such as Shift+1 typing a symbol. The check matches only
      // when Shift is the sole modifier held.
      if (Control.ModifierKeys == Keys.Shift)
      {
        this.bNonNumberEnteredInPort = true;
      }
    }

    private void tbPort_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (bNonNumberEnteredInPort)
        e.Handled = true;
    }

    private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
    {
      EnableControlsProxyServer(this.cbUseProxy.Checked);
    }

    /// <summary>
    /// Keeps the two views exclusive: proxy fields shown means the message hidden, and the reverse.
    /// </summary>
    private void EnableControlsProxyServer(bool b)
    {
      SetProxyControlsVisible(b);
      SetVisibleLabelMessageServer(!b);
    }

    private void SetProxyControlsVisible(bool b)
    {
      SetVisibleLabelServer(b);
      SetVisibleLabelPort(b);
      SetVisibleTBServer(b);
      SetVisibleTBPort(b);
    }

    private void SetVisibleLabelMessageServer(bool b)
    {
      this.lblMessageServer.Visible = b;
    }

    private void SetVisibleLabelServer(bool b)
    {
      this.lblServer.Visible = b;
    }

    private void SetVisibleLabelPort(bool b)
    {
      this.lblPort.Visible = b;
    }

    private void SetVisibleTBServer(bool b)
    {
      this.tbServer.Visible = b;
    }

    private void SetVisibleTBPort(bool b)
    {
      this.tbPort.Visible = b;
    }

    private void cbUseCredentials_CheckedChanged(object sender, EventArgs e)
    {
      EnableControlsProxyCredentials(this.cbUseCredentials.Checked);
    }

    /// <summary>
    /// The password label is toggled here directly, not through a helper, so it must be kept in
    /// step with the other credential controls when this changes.
    /// </summary>
    private void EnableControlsProxyCredentials(bool b)
    {
      SetProxyCredentialsControlsVisible(b);
      this.lblPassword.Visible = b;
      SetVisibleLabelMessageCredentials(!b);
    }

    private void SetProxyCredentialsControlsVisible(bool b)
    {
      SetVisibleLabelUser(b);
      SetVisibleTextBoxUser(b);
      SetVisibleTextBoxPassword(b);
    }

    private void SetVisibleLabelMessageCredentials(bool b)
    {
      this.lblMessageCredentials.Visible = b;
    }

    private void SetVisibleLabelUser(bool b)
    {
      this.lblUser.Visible = b;
    }

    private void SetVisibleTextBoxUser(bool b)
    {
      this.tbUser.Visible = b;
    }

    private void SetVisibleTextBoxPassword(bool b)
    {
      tbPassword.Visible = b;
    }

    /// <summary>
    /// Returns 0 when the port box is empty or its text doesn't convert to a port from 0 to
    /// 65535, so callers never see an exception from here.
    /// </summary>
    private int GetPort()
    {
      int iPort;

      iPort = 0;
      try
      {
        if (!string.IsNullOrEmpty(this.tbPort.Text.Trim()))
        {
          // Convert.ToUInt16 enforces the 0 to 65535 range by throwing. For example, "8080" gives
          // 8080, while "70000", "-1" and "abc" all throw, and the empty catch leaves iPort at 0.
          iPort = Convert.ToUInt16(this.tbPort.Text.Trim());
        } // if (!string.IsNullOrEmpty(this.tbPort.Text.Trim()))
      }
      catch (Exception)
      { }

      return iPort;
    } //GetPort
    #endregion Event Handlers

    #region Clean up any resources being used.
    /// <summary>
    /// Disposes the designer's component container only on explicit disposal, then lets the base
    /// Form release the controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        } //if (components != null)
      } //if( disposing )
      base.Dispose(disposing);
    } // Dispose( bool disposing )
    #endregion

    #region Windows Form Designer generated code
    //
    // Required method for Designer support - do not modify
    // the contents of this method with the code editor.
    //
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCredentials));
      this.btnOK = new System.Windows.Forms.Button();
      this.gbProxyServer = new System.Windows.Forms.GroupBox();
      this.tbPort = new System.Windows.Forms.TextBox();
      this.cbUseProxy = new System.Windows.Forms.CheckBox();
      this.lblPort = new System.Windows.Forms.Label();
      this.lblServer = new System.Windows.Forms.Label();
      this.tbServer = new System.Windows.Forms.TextBox();
      this.lblUser = new System.Windows.Forms.Label();
      this.lblPassword = new System.Windows.Forms.Label();
      this.tbUser = new System.Windows.Forms.TextBox();
      this.tbPassword = new System.Windows.Forms.TextBox();
      this.btnTestConnection = new System.Windows.Forms.Button();
      this.gbProxyCredentials = new System.Windows.Forms.GroupBox();
      this.cbUseCredentials = new System.Windows.Forms.CheckBox();
      this.gbProxyServer.SuspendLayout();
      this.gbProxyCredentials.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(194, 222);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(77, 23);
      this.btnOK.TabIndex = 3;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // gbProxyServer
      // 
      this.gbProxyServer.Controls.Add(this.tbPort);
      this.gbProxyServer.Controls.Add(this.cbUseProxy);
      this.gbProxyServer.Controls.Add(this.lblPort);
      this.gbProxyServer.Controls.Add(this.lblServer);
      this.gbProxyServer.Controls.Add(this.tbServer);
      this.gbProxyServer.Location = new System.Drawing.Point(12, 12);
      this.gbProxyServer.Name = "gbProxyServer";
      this.gbProxyServer.Size = new System.Drawing.Size(259, 99);
      this.gbProxyServer.TabIndex = 0;
      this.gbProxyServer.TabStop = false;
      this.gbProxyServer.Text = "Proxy server";
      // 
      // tbPort
      // 
      this.tbPort.Location = new System.Drawing.Point(110, 68);
      this.tbPort.Name = "tbPort";
      this.tbPort.Size = new System.Drawing.Size(138, 20);
      this.tbPort.TabIndex = 2;
      this.tbPort.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPort_KeyDown);
      this.tbPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPort_KeyPress);
      // 
      // cbUseProxy
      // 
      this.cbUseProxy.AutoSize = true;
      this.cbUseProxy.Location = new System.Drawing.Point(9, 19);
      this.cbUseProxy.Name = "cbUseProxy";
      this.cbUseProxy.Size = new System.Drawing.Size(113, 17);
      this.cbUseProxy.TabIndex = 0;
      this.cbUseProxy.Text = "Use proxy server";
      this.cbUseProxy.UseVisualStyleBackColor = true;
      this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
      // 
      // lblPort
      // 
      this.lblPort.AutoSize = true;
      this.lblPort.Location = new System.Drawing.Point(6, 71);
      this.lblPort.Name = "lblPort";
      this.lblPort.Size = new System.Drawing.Size(29, 13);
      this.lblPort.TabIndex = 21;
      this.lblPort.Text = "Port:";
      // 
      // lblServer
      // 
      this.lblServer.AutoSize = true;
      this.lblServer.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblServer.Location = new System.Drawing.Point(6, 45);
      this.lblServer.Name = "lblServer";
      this.lblServer.Size = new System.Drawing.Size(48, 13);
      this.lblServer.TabIndex = 20;
      this.lblServer.Text = "Server:";
      // 
      // tbServer
      // 
      this.tbServer.Location = new System.Drawing.Point(110, 42);
      this.tbServer.Name = "tbServer";
      this.tbServer.Size = new System.Drawing.Size(138, 20);
      this.tbServer.TabIndex = 1;
      // 
      // lblUser
      // 
      this.lblUser.AutoSize = true;
      this.lblUser.Location = new System.Drawing.Point(6, 45);
      this.lblUser.Name = "lblUser";
      this.lblUser.Size = new System.Drawing.Size(58, 13);
      this.lblUser.TabIndex = 11;
      this.lblUser.Text = "User name:";
      // 
      // lblPassword
      // 
      this.lblPassword.AutoSize = true;
      this.lblPassword.Location = new System.Drawing.Point(6, 71);
      this.lblPassword.Name = "lblPassword";
      this.lblPassword.Size = new System.Drawing.Size(56, 13);
      this.lblPassword.TabIndex = 18;
      this.lblPassword.Text = "Password:";
      // 
      // tbUser
      // 
      this.tbUser.Location = new System.Drawing.Point(110, 42);
      this.tbUser.Name = "tbUser";
      this.tbUser.Size = new System.Drawing.Size(138, 20);
      this.tbUser.TabIndex = 1;
      // 
      // tbPassword
      // 
      this.tbPassword.Location = new System.Drawing.Point(110, 68);
      this.tbPassword.Name = "tbPassword";
      this.tbPassword.PasswordChar = '•';
      this.tbPassword.Size = new System.Drawing.Size(138, 20);
      this.tbPassword.TabIndex = 2;
      // 
      // btnTestConnection
      // 
      this.btnTestConnection.Location = new System.Drawing.Point(12, 222);
      this.btnTestConnection.Name = "btnTestConnection";
      this.btnTestConnection.Size = new System.Drawing.Size(75, 23);
      this.btnTestConnection.TabIndex = 2;
      this.btnTestConnection.Text = "Test";
      this.btnTestConnection.UseVisualStyleBackColor = true;
      this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
      // 
      // gbProxyCredentials
      // 
      this.gbProxyCredentials.Controls.Add(this.cbUseCredentials);
      this.gbProxyCredentials.Controls.Add(this.lblUser);
      this.gbProxyCredentials.Controls.Add(this.tbUser);
      this.gbProxyCredentials.Controls.Add(this.tbPassword);
      this.gbProxyCredentials.Controls.Add(this.lblPassword);
      this.gbProxyCredentials.Location = new System.Drawing.Point(12, 117);
      this.gbProxyCredentials.Name = "gbProxyCredentials";
      this.gbProxyCredentials.Size = new System.Drawing.Size(259, 99);
      this.gbProxyCredentials.TabIndex = 1;
      this.gbProxyCredentials.TabStop = false;
      this.gbProxyCredentials.Text = "Proxy credentials";
      // 
      // cbUseCredentials
      // 
      this.cbUseCredentials.AutoSize = true;
      this.cbUseCredentials.Location = new System.Drawing.Point(9, 19);
      this.cbUseCredentials.Name = "cbUseCredentials";
      this.cbUseCredentials.Size = new System.Drawing.Size(151, 17);
      this.cbUseCredentials.TabIndex = 0;
      this.cbUseCredentials.Text = "Use proxy credentials";
      this.cbUseCredentials.UseVisualStyleBackColor = true;
      this.cbUseCredentials.CheckedChanged += new System.EventHandler(this.cbUseCredentials_CheckedChanged);
      // 
      // FrmCredentials
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(283, 253);
      this.Controls.Add(this.gbProxyCredentials);
      this.Controls.Add(this.btnTestConnection);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.gbProxyServer);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FrmCredentials";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Proxy settings";
      this.gbProxyServer.ResumeLayout(false);
      this.gbProxyServer.PerformLayout();
      this.gbProxyCredentials.ResumeLayout(false);
      this.gbProxyCredentials.PerformLayout();
      this.ResumeLayout(false);

    } //InitializeComponent
    #endregion
  }
}

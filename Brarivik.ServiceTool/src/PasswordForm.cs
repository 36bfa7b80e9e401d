/*
 * Prompts for the password of the device at the given IP address; the caller shows the form, then
 * reads IsPasswordTyped and Password after it closes. The OK button, Enter in the text box, or
 * Return anywhere on the form stores the typed text and sets the flag. Cancel or Escape clears the
 * flag. Both paths close the form.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace Brarivik.ServiceTool
{
	public class PasswordForm : Form
	{
		private IpatHelpers _ipathelpers;

		private System.ComponentModel.IContainer components;
		private Label label_Info;
		private TextBox textBox_Password;
		private Button button_Ok;
		private Button button_Cancel;

		/// <summary>
		/// Stays false unless the OK path runs, so check it before trusting Password, which stays
		/// null if OK never ran.
		/// </summary>
		public bool IsPasswordTyped { get; set; }

		public string Password { get; set; }

		public PasswordForm(IPAddress ipAddressOfDevice)
		{
			_ipathelpers = IpatHelpers.HelpersInstance;

			InitializeComponent();
			InitializeLanguage(ipAddressOfDevice);
		}

		private void InitializeLanguage(IPAddress ipAddressOfDevice)
		{
			this.Text = Strings.IdAuthenticationRequired;
			this.button_Cancel.Text = Strings.IdCancel;
			// The null-conditional turns a null address into an empty suffix, leaving just the
			// prefix text.
			this.label_Info.Text = $"{Strings.IdTheDevicePasswordIsRequiredToPerformTheActionForIp} {ipAddressOfDevice?.ToString()}";
		}

		/// <summary>
		/// KeyPreview is set in InitializeComponent, so these keys reach the form even while a
		/// child control has focus.
		/// </summary>
		private void PasswordForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				ButtonCancelClick();
			}
			else if (e.KeyCode == Keys.Return)
			{
				ButtonOkClick();
			}
		}

		private void ButtonOkClick()
		{
			Password = textBox_Password.Text;
			IsPasswordTyped = true;
			Close();
		}

		private void ButtonCancelClick()
		{
			// Password is left as it was, so only this flag marks the cancellation.
			IsPasswordTyped = false;
			Close();
		}

		private void textBox_Password_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Keys.Enter has the value 13, so this compares the pressed character with a carriage
			// return.
			if (e.KeyChar == Convert.ToChar((int)Keys.Enter))
			{
				ButtonOkClick();
			}
		}

		private void button_Ok_Click(object sender, EventArgs e)
		{
			ButtonOkClick();
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			ButtonCancelClick();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordForm));
			this.label_Info = new System.Windows.Forms.Label();
			this.textBox_Password = new System.Windows.Forms.TextBox();
			this.button_Ok = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label_Info
			// 
			this.label_Info.AutoSize = true;
			this.label_Info.Location = new System.Drawing.Point(12, 9);
			this.label_Info.Name = "label_Info";
			this.label_Info.Size = new System.Drawing.Size(86, 13);
			this.label_Info.TabIndex = 0;
			this.label_Info.Text = "[Enter password]";
			// 
			// textBox_Password
			// 
			this.textBox_Password.Location = new System.Drawing.Point(12, 34);
			this.textBox_Password.Name = "textBox_Password";
			this.textBox_Password.PasswordChar = '*';
			this.textBox_Password.Size = new System.Drawing.Size(235, 20);
			this.textBox_Password.TabIndex = 1;
			this.textBox_Password.UseSystemPasswordChar = true;
			this.textBox_Password.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_Password_KeyPress);
			// 
			// button_Ok
			// 
			this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_Ok.Location = new System.Drawing.Point(12, 60);
			this.button_Ok.Name = "button_Ok";
			this.button_Ok.Size = new System.Drawing.Size(75, 23);
			this.button_Ok.TabIndex = 2;
			this.button_Ok.Text = "OK";
			this.button_Ok.UseVisualStyleBackColor = true;
			this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Location = new System.Drawing.Point(112, 60);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(75, 23);
			this.button_Cancel.TabIndex = 3;
			this.button_Cancel.Text = "Cancel";
			this.button_Cancel.UseVisualStyleBackColor = true;
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			// 
			// PasswordForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(504, 94);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_Ok);
			this.Controls.Add(this.textBox_Password);
			this.Controls.Add(this.label_Info);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "PasswordForm";
			this.Text = "Brarivik Service Tool";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PasswordForm_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

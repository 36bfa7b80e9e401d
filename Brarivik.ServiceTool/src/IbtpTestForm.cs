/*
 * Lets a user compose one frame from hex text fields and a Read or Write choice, send it over UDP
 * to one device, and see the status and spare bytes of frames reported back. The constructor
 * subscribes to the shared communication object's frame event and the close handler unsubscribes
 * it, so that object outlives the form without calling into it. Each click parses every field,
 * fills a new frame, converts it to bytes, starts listening and sends. Replies are not matched to
 * requests: each reported frame overwrites the previous display.
 */
using log4net;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Brarivik.Protocols.Ibtp;
using System.Drawing;

namespace Brarivik.ServiceTool
{
	/// <summary>
	/// Service window that builds one frame per click from the hex fields, then shows the status
	/// and spare bytes of each frame the communication object reports.
	/// </summary>
	public class IbtpTestForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Copied into every outgoing frame and shown read-only on load.
		/// </summary>
		private PhysicalAddress _macOfDevice;
		/// <summary>
		/// Destination of every datagram this form sends.
		/// </summary>
		private IPAddress _ipAddress;

		/// <summary>
		/// Shared with the caller; Dispose does not touch it, and only the event subscription is
		/// tied to this form's lifetime.
		/// </summary>
		private IbtpCommunication _ibtpCommunication;

		private static ILog _log = LogManager.GetLogger(typeof(IbtpTestForm));

		private System.ComponentModel.IContainer components;
		private Label label_Mac;
		private Label label_Command;
		private Label label_Data;
		private Label label_ResponseStatus;
		private Button button_SendCommand;
		private TextBox textBox_Mac;
		private TextBox textBox_Data;
		private TextBox textBox_ResponseStatus;
		private TextBox textBox_ResponseDataSpare;
		private Label label_ResponseDataSpare;
		private Label label_GomUid;
		private Label label_GomInstance;
		private Label label_GomSize;
		private Label label_GomData;
		private TextBox textBox_GomUid;
		private TextBox textBox_GomInstance;
		private TextBox textBox_GomSize;
		private TextBox textBox_GomData;
		private RadioButton GomRead;
		private RadioButton GomWrite;

		public IbtpTestForm(PhysicalAddress macOfDevice, IPAddress ipAddress, IbtpCommunication ibtpCommunication)
		{
			InitializeComponent();

			_macOfDevice = macOfDevice;
			_ipAddress = ipAddress;
			_ibtpCommunication = ibtpCommunication;
			// Replies arrive through this event, possibly off the UI thread; the handler marshals
			// itself.
			_ibtpCommunication.FoundNewIbtpFrameEventHandler += new FoundNewIbtpFrameEventDelegate(_ibtpCommunication_foundNewIbtpFrameEventHandler);
		}

		private void IbtpTestForm_Load(object sender, EventArgs e)
		{
			// PhysicalAddress.ToString gives the hex digits with no separators.
			textBox_Mac.Text = _macOfDevice.ToString();
		}

		private void button_SendCommand_Click(object sender, EventArgs e)
		{
			SendCommand();
		}

		/// <summary>
		/// Sends the IBTP message.
		/// </summary>
		private void SendCommand()
		{
			bool parsingOfHexSuccess = true;
			byte[] sparegroup = new byte[0];
			byte command;
			byte[] gom_uid = new byte[0];
			byte[] gom_instance = new byte[0];
			byte[] gom_size = new byte[0];
			byte[] gom_data = new byte[0];

			// Read is checked when the form opens, so an untouched form sends 12; only choosing
			// Write gives 13.
			if (GomWrite.Checked)
			{
				command = 13;
			}
			else
			{
				command = 12;
			}

			// Fields are parsed in screen order, and the first failure aborts before anything is
			// sent. Only spaces are stripped, so a line break in a multiline box makes its parse
			// fail.
			parsingOfHexSuccess = TryStringToByteArray(textBox_Data.Text.Trim().Replace(" ", ""), out sparegroup);
			if (parsingOfHexSuccess == false)
			{
				MessageBox.Show("Parsing the data failed.");
				return;
			}
			else
			{
				parsingOfHexSuccess = TryStringToByteArray(textBox_GomUid.Text.Trim().Replace(" ", ""), out gom_uid);
			}
			if (parsingOfHexSuccess == false)
			{
				MessageBox.Show("Parsing GOM UID failed.");
				return;
			}
			else
			{
				parsingOfHexSuccess = TryStringToByteArray(textBox_GomInstance.Text.Trim().Replace(" ", ""), out gom_instance);
			}
			if (parsingOfHexSuccess == false)
			{
				MessageBox.Show("Parsing GOM instance failed.");
				return;
			}
			else
			{
				parsingOfHexSuccess = TryStringToByteArray(textBox_GomSize.Text.Trim().Replace(" ", ""), out gom_size);
			}
			if (parsingOfHexSuccess == false)
			{
				MessageBox.Show("Parsing GOM size failed.");
				return;
			}
			else
			{
				parsingOfHexSuccess = TryStringToByteArray(textBox_GomData.Text.Trim().Replace(" ", ""), out gom_data);
			}
			if (parsingOfHexSuccess == false)
			{
				MessageBox.Show("Parsing GOM data failed.");
				return;
			}

			// A fresh frame per click, so no value from an earlier send carries over.
			IbtpFrame sendingFrame = new IbtpFrame();

			sendingFrame.Mac = _macOfDevice.GetAddressBytes();
			sendingFrame.Ver = 0x04;
			sendingFrame.Cmd = command;
			// An empty field leaves the frame's own value for that member untouched.
			if (gom_uid.Length != 0)
			{
				sendingFrame.GomUid = gom_uid;
			}
			if (gom_instance.Length != 0)
			{
				// The text is most significant byte first; reversing lets BitConverter read it on
				// a little-endian host, so "01 02" gives 0x0102 = 258. Zeros fill a single byte
				// up, so "05" gives 5.
				sendingFrame.GomInstance = BitConverter.ToInt16(gom_instance.Reverse().Concat(new byte[2]).ToArray(), 0);
			}
			if (gom_size.Length != 0)
			{
				// Parsed like the instance. The default "00 04" gives 4. Only the last two bytes
				// count: "01 02 03" reverses to 03 02 01, ToInt16 reads 03 02, giving 0x0203 =
				// 515. A top bit set wraps negative, so "80 00" gives -32768.
				sendingFrame.GomSize = BitConverter.ToInt16(gom_size.Reverse().Concat(new byte[2]).ToArray(), 0);
			}
			if (gom_data.Length != 0)
			{
				sendingFrame.GomData = gom_data;
			}
			// Input bytes overwrite the frame's spare array from index 0, so the input must not be
			// longer than that array. Later positions keep the frame's defaults.
			for (int i = 0; i < sparegroup.Length; i++)
			{
				sendingFrame.Spare[i] = sparegroup[i];
			}

			IbtpFrameConverter ibtpFrameConverter = new IbtpFrameConverter();
			// The converter alone defines the byte layout on the wire; this form only fills the
			// frame.
			Byte[] dataToSend = ibtpFrameConverter.ConvertIbtpFrameToByteArray(sendingFrame);

			// Listening starts before the send so that a fast reply is not lost.
			_ibtpCommunication.BeginListening();
			_ibtpCommunication.SendDataViaUdp(dataToSend, _ipAddress);
		}

		/// <summary>
		/// Handles the new IBTP frame event.
		/// </summary>
		private void _ibtpCommunication_foundNewIbtpFrameEventHandler(object sender, Brarivik.Protocols.Ibtp.IbtpFrameEventArgs e)
		{
			// The event may be raised on a listener thread, and controls may only be changed on
			// the thread that created them.
			if (this.InvokeRequired)
			{
				// Invoke is synchronous, so the listener thread waits until the UI has updated.
				// The re-entered call finds InvokeRequired false and falls through.
				Invoke(new MethodInvoker(() => { _ibtpCommunication_foundNewIbtpFrameEventHandler(sender, e); }));
				return;
			}

			// Spare bytes 0A FF show as "0A FF", with a non-breaking space between them.
			textBox_ResponseDataSpare.Text = BitConverter.ToString(e.IbtpFrame.Spare).Replace("-", "\u00A0").ToUpper();

			textBox_ResponseStatus.Text = $"{e.IbtpFrame.Opcode:X}";
			// Known opcodes get a label; any other value shows in hex, so 10 shows as "A =
			// unknown".
			switch (e.IbtpFrame.Opcode)
			{
				case 1:
					textBox_ResponseStatus.Text = "1 = request";
					break;
				case 2:
					textBox_ResponseStatus.Text = "2 = success response";
					break;
				case 3:
					textBox_ResponseStatus.Text = "3 = error response";
					break;
				default:
					textBox_ResponseStatus.Text = $"{e.IbtpFrame.Opcode:X}";
					textBox_ResponseStatus.Text += " = unknown";
					break;
			}
		}

		/// <summary>
		/// Converts a hex-string to a byte array.
		/// </summary>
		/// <param name="hex">The string to convert.</param>
		/// <param name="byteArray">The resulting byte array.</param>
		/// <returns>True if successful, otherwise false.</returns>
		private bool TryStringToByteArray(string hex, out byte[] byteArray)
		{
			// Stays false unless the whole array is built without an exception.
			bool result = false;
			try
			{
				// Every even index starts a two-digit pair, so "0A1F" gives {0x0A, 0x1F}. An odd
				// length or a non-hex pair throws and yields false with an empty array. An empty
				// string yields an empty array and true.
				byteArray = Enumerable.Range(0, hex.Length)
								 .Where(x => x % 2 == 0)
								 .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
								 .ToArray();
				// Reached only when every pair converted.
				result = true;
			}
			catch
			{
				byteArray = new byte[0];
			}

			return result;
		}

		private void IbtpTestForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Without this, the communication object would keep a reference to the closed form and
			// keep calling its handler after its controls are gone.
			_ibtpCommunication.FoundNewIbtpFrameEventHandler -= _ibtpCommunication_foundNewIbtpFrameEventHandler;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only designer components are released here, and the communication object is left to
			// its owner.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IbtpTestForm));
			this.label_Mac = new System.Windows.Forms.Label();
			this.label_Command = new System.Windows.Forms.Label();
			this.label_Data = new System.Windows.Forms.Label();
			this.label_ResponseStatus = new System.Windows.Forms.Label();
			this.button_SendCommand = new System.Windows.Forms.Button();
			this.textBox_Mac = new System.Windows.Forms.TextBox();
			this.textBox_Data = new System.Windows.Forms.TextBox();
			this.textBox_ResponseStatus = new System.Windows.Forms.TextBox();
			this.textBox_ResponseDataSpare = new System.Windows.Forms.TextBox();
			this.label_ResponseDataSpare = new System.Windows.Forms.Label();
			this.label_GomUid = new System.Windows.Forms.Label();
			this.label_GomInstance = new System.Windows.Forms.Label();
			this.label_GomSize = new System.Windows.Forms.Label();
			this.label_GomData = new System.Windows.Forms.Label();
			this.textBox_GomUid = new System.Windows.Forms.TextBox();
			this.textBox_GomInstance = new System.Windows.Forms.TextBox();
			this.textBox_GomSize = new System.Windows.Forms.TextBox();
			this.textBox_GomData = new System.Windows.Forms.TextBox();
			this.GomRead = new System.Windows.Forms.RadioButton();
			this.GomWrite = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// label_Mac
			// 
			this.label_Mac.AutoSize = true;
			this.label_Mac.Location = new System.Drawing.Point(12, 11);
			this.label_Mac.Name = "label_Mac";
			this.label_Mac.Size = new System.Drawing.Size(70, 13);
			this.label_Mac.TabIndex = 0;
			this.label_Mac.Text = "MAC address";
			// 
			// label_Command
			// 
			this.label_Command.AutoSize = true;
			this.label_Command.Location = new System.Drawing.Point(12, 37);
			this.label_Command.Name = "label_Command";
			this.label_Command.Size = new System.Drawing.Size(54, 13);
			this.label_Command.TabIndex = 2;
			this.label_Command.Text = "Command";
			// 
			// label_Data
			// 
			this.label_Data.AutoSize = true;
			this.label_Data.Location = new System.Drawing.Point(14, 279);
			this.label_Data.Name = "label_Data";
			this.label_Data.Size = new System.Drawing.Size(68, 26);
			this.label_Data.TabIndex = 12;
			this.label_Data.Text = "Data\r\n(IBTP Spare)";
			// 
			// label_ResponseStatus
			// 
			this.label_ResponseStatus.AutoSize = true;
			this.label_ResponseStatus.Location = new System.Drawing.Point(12, 444);
			this.label_ResponseStatus.Name = "label_ResponseStatus";
			this.label_ResponseStatus.Size = new System.Drawing.Size(103, 13);
			this.label_ResponseStatus.TabIndex = 15;
			this.label_ResponseStatus.Text = "Last message status";
			// 
			// button_SendCommand
			// 
			this.button_SendCommand.Location = new System.Drawing.Point(124, 403);
			this.button_SendCommand.Name = "button_SendCommand";
			this.button_SendCommand.Size = new System.Drawing.Size(124, 23);
			this.button_SendCommand.TabIndex = 14;
			this.button_SendCommand.Text = "Send command";
			this.button_SendCommand.UseVisualStyleBackColor = true;
			this.button_SendCommand.Click += new System.EventHandler(this.button_SendCommand_Click);
			// 
			// textBox_Mac
			// 
			this.textBox_Mac.Enabled = false;
			this.textBox_Mac.Location = new System.Drawing.Point(124, 8);
			this.textBox_Mac.Name = "textBox_Mac";
			this.textBox_Mac.Size = new System.Drawing.Size(100, 20);
			this.textBox_Mac.TabIndex = 1;
			// 
			// textBox_Data
			// 
			this.textBox_Data.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_Data.Location = new System.Drawing.Point(124, 267);
			this.textBox_Data.Multiline = true;
			this.textBox_Data.Name = "textBox_Data";
			this.textBox_Data.Size = new System.Drawing.Size(349, 130);
			this.textBox_Data.TabIndex = 13;
			// 
			// textBox_ResponseStatus
			// 
			this.textBox_ResponseStatus.Enabled = false;
			this.textBox_ResponseStatus.Location = new System.Drawing.Point(124, 441);
			this.textBox_ResponseStatus.Name = "textBox_ResponseStatus";
			this.textBox_ResponseStatus.Size = new System.Drawing.Size(189, 20);
			this.textBox_ResponseStatus.TabIndex = 16;
			// 
			// textBox_ResponseDataSpare
			// 
			this.textBox_ResponseDataSpare.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_ResponseDataSpare.Location = new System.Drawing.Point(124, 468);
			this.textBox_ResponseDataSpare.Multiline = true;
			this.textBox_ResponseDataSpare.Name = "textBox_ResponseDataSpare";
			this.textBox_ResponseDataSpare.Size = new System.Drawing.Size(349, 131);
			this.textBox_ResponseDataSpare.TabIndex = 18;
			// 
			// label_ResponseDataSpare
			// 
			this.label_ResponseDataSpare.AutoSize = true;
			this.label_ResponseDataSpare.Location = new System.Drawing.Point(12, 468);
			this.label_ResponseDataSpare.Name = "label_ResponseDataSpare";
			this.label_ResponseDataSpare.Size = new System.Drawing.Size(96, 26);
			this.label_ResponseDataSpare.TabIndex = 17;
			this.label_ResponseDataSpare.Text = "Last message data\r\n(IBTP Spare)";
			// 
			// label_GomUid
			// 
			this.label_GomUid.AutoSize = true;
			this.label_GomUid.Location = new System.Drawing.Point(12, 63);
			this.label_GomUid.Name = "label_GomUid";
			this.label_GomUid.Size = new System.Drawing.Size(54, 13);
			this.label_GomUid.TabIndex = 4;
			this.label_GomUid.Text = "GOM UID";
			// 
			// label_GomInstance
			// 
			this.label_GomInstance.AutoSize = true;
			this.label_GomInstance.Location = new System.Drawing.Point(12, 89);
			this.label_GomInstance.Name = "label_GomInstance";
			this.label_GomInstance.Size = new System.Drawing.Size(76, 13);
			this.label_GomInstance.TabIndex = 6;
			this.label_GomInstance.Text = "GOM Instance";
			// 
			// label_GomSize
			// 
			this.label_GomSize.AutoSize = true;
			this.label_GomSize.Location = new System.Drawing.Point(12, 115);
			this.label_GomSize.Name = "label_GomSize";
			this.label_GomSize.Size = new System.Drawing.Size(55, 13);
			this.label_GomSize.TabIndex = 8;
			this.label_GomSize.Text = "GOM Size";
			// 
			// label_GomData
			// 
			this.label_GomData.AutoSize = true;
			this.label_GomData.Location = new System.Drawing.Point(11, 141);
			this.label_GomData.Name = "label_GomData";
			this.label_GomData.Size = new System.Drawing.Size(58, 13);
			this.label_GomData.TabIndex = 10;
			this.label_GomData.Text = "GOM Data";
			// 
			// textBox_GomUid
			// 
			this.textBox_GomUid.Location = new System.Drawing.Point(124, 60);
			this.textBox_GomUid.Name = "textBox_GomUid";
			this.textBox_GomUid.Size = new System.Drawing.Size(100, 20);
			this.textBox_GomUid.TabIndex = 5;
			this.textBox_GomUid.Text = "00 49 00 11";
			// 
			// textBox_GomInstance
			// 
			this.textBox_GomInstance.Location = new System.Drawing.Point(124, 86);
			this.textBox_GomInstance.Name = "textBox_GomInstance";
			this.textBox_GomInstance.Size = new System.Drawing.Size(100, 20);
			this.textBox_GomInstance.TabIndex = 7;
			this.textBox_GomInstance.Text = "00 00";
			// 
			// textBox_GomSize
			// 
			this.textBox_GomSize.Location = new System.Drawing.Point(124, 112);
			this.textBox_GomSize.Name = "textBox_GomSize";
			this.textBox_GomSize.Size = new System.Drawing.Size(100, 20);
			this.textBox_GomSize.TabIndex = 9;
			this.textBox_GomSize.Text = "00 04";
			// 
			// textBox_GomData
			// 
			this.textBox_GomData.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_GomData.Location = new System.Drawing.Point(124, 138);
			this.textBox_GomData.Multiline = true;
			this.textBox_GomData.Name = "textBox_GomData";
			this.textBox_GomData.Size = new System.Drawing.Size(349, 123);
			this.textBox_GomData.TabIndex = 11;
			this.textBox_GomData.Text = "00";
			// 
			// GomRead
			// 
			this.GomRead.AutoSize = true;
			this.GomRead.Checked = true;
			this.GomRead.Location = new System.Drawing.Point(124, 35);
			this.GomRead.Name = "GomRead";
			this.GomRead.Size = new System.Drawing.Size(51, 17);
			this.GomRead.TabIndex = 19;
			this.GomRead.TabStop = true;
			this.GomRead.Text = "Read";
			this.GomRead.UseVisualStyleBackColor = true;
			// 
			// GomWrite
			// 
			this.GomWrite.AutoSize = true;
			this.GomWrite.Location = new System.Drawing.Point(181, 35);
			this.GomWrite.Name = "GomWrite";
			this.GomWrite.Size = new System.Drawing.Size(50, 17);
			this.GomWrite.TabIndex = 20;
			this.GomWrite.Text = "Write";
			this.GomWrite.UseVisualStyleBackColor = true;
			// 
			// IbtpTestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(484, 611);
			this.Controls.Add(this.GomWrite);
			this.Controls.Add(this.GomRead);
			this.Controls.Add(this.textBox_GomData);
			this.Controls.Add(this.textBox_GomSize);
			this.Controls.Add(this.textBox_GomInstance);
			this.Controls.Add(this.textBox_GomUid);
			this.Controls.Add(this.label_GomData);
			this.Controls.Add(this.label_GomSize);
			this.Controls.Add(this.label_GomInstance);
			this.Controls.Add(this.label_GomUid);
			this.Controls.Add(this.label_ResponseDataSpare);
			this.Controls.Add(this.textBox_ResponseDataSpare);
			this.Controls.Add(this.textBox_ResponseStatus);
			this.Controls.Add(this.textBox_Data);
			this.Controls.Add(this.textBox_Mac);
			this.Controls.Add(this.button_SendCommand);
			this.Controls.Add(this.label_ResponseStatus);
			this.Controls.Add(this.label_Data);
			this.Controls.Add(this.label_Command);
			this.Controls.Add(this.label_Mac);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(500, 650);
			this.MinimumSize = new System.Drawing.Size(500, 650);
			this.Name = "IbtpTestForm";
			this.Text = "IbtpTestForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.IbtpTestForm_FormClosed);
			this.Load += new System.EventHandler(this.IbtpTestForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

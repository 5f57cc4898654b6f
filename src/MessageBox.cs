/*
 * Small fixed dialog whose OK button, also fired by Enter through AcceptButton, copies the text
 * box into aq and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OneStep
{
	// Asks the player's name after a finished game; ResultsForm.Write saves it from aq.
	public class MessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label promptLabel;

		private System.Windows.Forms.TextBox nameTextBox;

		private System.Windows.Forms.Button okButton;

		internal string aq;

		public MessageBox()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			promptLabel = new System.Windows.Forms.Label();
			nameTextBox = new System.Windows.Forms.TextBox();
			okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			promptLabel.AutoSize = true;
			promptLabel.Location = new System.Drawing.Point(12, 9);
			promptLabel.Name = "label1";
			promptLabel.TabIndex = 0;
			promptLabel.Text = "Enter your name:";
			nameTextBox.Location = new System.Drawing.Point(12, 29);
			nameTextBox.Name = "textBox1";
			nameTextBox.Size = new System.Drawing.Size(200, 20);
			nameTextBox.TabIndex = 1;
			okButton.Location = new System.Drawing.Point(137, 58);
			okButton.Name = "button1";
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.TabIndex = 2;
			okButton.Text = "OK";
			okButton.Click += new System.EventHandler(((object sender, System.EventArgs e) => {
				aq = nameTextBox.Text;
				Close();
			}));
			AcceptButton = okButton;
			ClientSize = new System.Drawing.Size(224, 93);
			this.Controls.Add(okButton);
			this.Controls.Add(nameTextBox);
			this.Controls.Add(promptLabel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "MessageBox";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Name";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

/*
 * Shows the ten best times for one field size, kept in a records file where every character is
 * shifted by its position and by its line's index. On load it reads the skin and language names
 * from the settings file, applies the skin's colours and background, then relabels the controls
 * from the language file. LoadRecords decodes the whole file into the shared records array and
 * lists the chosen size's entries fastest first. Unless viewOnly is set, Write then merges the new
 * time into that array, re-encodes the file and the list is reloaded, so LoadRecords must run
 * before Write.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OneStep
{
	public class ResultsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label fieldSizeLabel;

		private System.Windows.Forms.Label resultsLabel;

		private System.Windows.Forms.Button closeButton;

		private System.Windows.Forms.ComboBox fieldSizeComboBox;

		private System.Windows.Forms.ListBox namesListBox;

		private System.Windows.Forms.ListBox timesListBox;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Write reads this as hundredths: the last two digits become the fraction.
		/// </summary>
		internal int time;

		internal byte fieldSize;

		internal bool viewOnly = false;

		private int recordCount = 0;

		/// <summary>
		/// Each slot's index is the line index used as that line's shift when encoding and
		/// decoding.
		/// </summary>
		private string[] records = new string[71];

		private string skinName;

		private string languageName;

		private System.Drawing.Color skinForeColor;

		private System.Drawing.Color skinBackColor;

		public ResultsForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			fieldSizeComboBox = new System.Windows.Forms.ComboBox();
			closeButton = new System.Windows.Forms.Button();
			resultsLabel = new System.Windows.Forms.Label();
			fieldSizeLabel = new System.Windows.Forms.Label();
			namesListBox = new System.Windows.Forms.ListBox();
			timesListBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			fieldSizeComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25f);
			fieldSizeComboBox.Items.AddRange(new object[] { "4", "5", "6", "7", "8", "9", "10" });
			fieldSizeComboBox.Location = new System.Drawing.Point(192, 26);
			fieldSizeComboBox.Name = "comboBox1";
			fieldSizeComboBox.Size = new System.Drawing.Size(48, 23);
			fieldSizeComboBox.TabIndex = 4;
			fieldSizeComboBox.SelectedIndexChanged += new System.EventHandler(((object sender, System.EventArgs e) => {
				fieldSize = System.Convert.ToByte(fieldSizeComboBox.SelectedItem.ToString());
				LoadRecords();
			}));
			closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			closeButton.Location = new System.Drawing.Point(56, 262);
			closeButton.Name = "button1";
			closeButton.Size = new System.Drawing.Size(131, 32);
			closeButton.TabIndex = 5;
			closeButton.Text = "&Close window";
			closeButton.UseVisualStyleBackColor = false;
			closeButton.Click += new System.EventHandler(((object sender, System.EventArgs e) => {
				Close();
			}));
			resultsLabel.AutoSize = true;
			resultsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			resultsLabel.Location = new System.Drawing.Point(0, 0);
			resultsLabel.Name = "label1";
			resultsLabel.Size = new System.Drawing.Size(98, 25);
			resultsLabel.TabIndex = 1;
			resultsLabel.Text = "Results:";
			fieldSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			fieldSizeLabel.AutoSize = true;
			fieldSizeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			fieldSizeLabel.Location = new System.Drawing.Point(96, 26);
			fieldSizeLabel.Name = "label2";
			fieldSizeLabel.Size = new System.Drawing.Size(90, 20);
			fieldSizeLabel.TabIndex = 3;
			fieldSizeLabel.Text = "Field size:";
			fieldSizeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			namesListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			namesListBox.FormattingEnabled = true;
			namesListBox.ItemHeight = 20;
			namesListBox.Location = new System.Drawing.Point(0, 52);
			namesListBox.Name = "listBox1";
			namesListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
			namesListBox.Size = new System.Drawing.Size(192, 204);
			namesListBox.TabIndex = 6;
			timesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			timesListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			timesListBox.FormattingEnabled = true;
			timesListBox.ItemHeight = 20;
			timesListBox.Location = new System.Drawing.Point(192, 52);
			timesListBox.Name = "listBox2";
			timesListBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			timesListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
			timesListBox.Size = new System.Drawing.Size(48, 204);
			timesListBox.TabIndex = 6;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(242, 300);
			this.Controls.Add(timesListBox);
			this.Controls.Add(namesListBox);
			this.Controls.Add(closeButton);
			this.Controls.Add(fieldSizeComboBox);
			this.Controls.Add(fieldSizeLabel);
			this.Controls.Add(resultsLabel);
			this.DoubleBuffered = true;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			this.Name = "ResultsForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Results";
			Load += new System.EventHandler(ResultsForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void LoadLanguage()
		{
			System.IO.StreamReader streamReader = new System.IO.StreamReader("Languages\\" + languageName + ".txt", System.Text.Encoding.Default);
			// Starts non-null so the loop body runs at least once.
			string text = " ";
			while (text != null)
			{
				text = streamReader.ReadLine();
				if (text != null && text.Length >= 2)
				{
					// Each line has a two-digit key, a separator, then the caption. A line shorter
					// than two characters is passed over.
					switch (text.Substring(0, 2))
					{
						case "17":
							resultsLabel.Text = text.Substring(3);
							break;
						case "18":
							fieldSizeLabel.Text = text.Substring(3);
							// Keeps the label's right edge against the combo box once the new
							// caption changes its width.
							fieldSizeLabel.Left = fieldSizeComboBox.Left - fieldSizeLabel.Width;
							break;
						case "19":
							closeButton.Text = text.Substring(3);
							break;
					}
				}
			}
			streamReader.Close();
		}

		private void ApplySkin()
		{
			BackgroundImage = System.Drawing.Image.FromFile(System.IO.Path.Combine("Skins", skinName, "BG.jpg"));
			closeButton.ForeColor = skinForeColor;
			resultsLabel.ForeColor = skinForeColor;
			fieldSizeLabel.ForeColor = skinForeColor;
			fieldSizeComboBox.ForeColor = skinForeColor;
			resultsLabel.BackColor = skinBackColor;
			fieldSizeLabel.BackColor = skinBackColor;
			closeButton.BackColor = skinBackColor;
			fieldSizeComboBox.BackColor = skinBackColor;
			namesListBox.BackColor = skinBackColor;
			namesListBox.ForeColor = skinForeColor;
			timesListBox.BackColor = skinBackColor;
			timesListBox.ForeColor = skinForeColor;
		}

		private void LoadSettings()
		{
			System.IO.StreamReader streamReader = new System.IO.StreamReader("OneStep.ini");
			string text = streamReader.ReadLine();
			// Keeps the text after the first '='; with no '=', IndexOf gives -1 and the whole line
			// is kept.
			text = text.Substring(text.IndexOf("=") + 1);
			skinName = text;
			text = streamReader.ReadLine();
			text = text.Substring(text.IndexOf("=") + 1);
			languageName = text;
			streamReader.Close();
			System.IO.StreamReader streamReader2 = new System.IO.StreamReader("Skins\\" + skinName + "\\skin.ini");
			text = streamReader2.ReadLine();
			text = text.Substring(text.IndexOf("=") + 1);
			// The value is nine digits, three per channel, so "255128000" gives red 255, green
			// 128, blue 0.
			skinBackColor = System.Drawing.Color.FromArgb(System.Convert.ToByte(text.Substring(0, 3)), System.Convert.ToByte(text.Substring(3, 3)), System.Convert.ToByte(text.Substring(6, 3)));
			text = streamReader2.ReadLine();
			text = text.Substring(text.IndexOf("=") + 1);
			skinForeColor = System.Drawing.Color.FromArgb(System.Convert.ToByte(text.Substring(0, 3)), System.Convert.ToByte(text.Substring(3, 3)), System.Convert.ToByte(text.Substring(6, 3)));
			streamReader2.Close();
		}

		private void LoadRecords()
		{
			SuspendLayout();
			namesListBox.Items.Clear();
			timesListBox.Items.Clear();
			System.IO.StreamReader streamReader = new System.IO.StreamReader("Records.dat", System.Text.Encoding.Unicode);
			char c = 'd';
			recordCount = 0;
			int sizeCount = 0;
			string text = "";
			string text2 = "";
			// Holds the "name|time" entries for the chosen size, at most ten.
			string[] array = new string[10];
			while (text != null)
			{
				text = streamReader.ReadLine();
				if (text != null)
				{
					for (int i = 0; i < text.Length; i++)
					{
						c = (char)(text[i] - i - recordCount);
						text2 += c;
					}
					records[recordCount] = text2;
					recordCount++;
				}
				// Clears the accumulator so the next line decodes from scratch.
				text2 = "";
			}
			foreach (string text3 in records)
			{
				if (text3 != null && text3[0] == fieldSize.ToString()[0])
				{
					// Drops the size and its separator, leaving "name|time".
					array[sizeCount] = text3.Substring(fieldSize.ToString().Length + 1);
					sizeCount++;
				}
			}
			string text4 = "";
			// For each j, every pass swaps when entry j's time is smaller than entry num2's, which
			// leaves the list in ascending order; [3,1] becomes [1,3] at j=1, num2=0.
			for (int j = 0; j < sizeCount; j++)
			{
				int num2 = 0;
				while (num2 < sizeCount)
				{
					if (System.Convert.ToDouble(array[j].Substring(array[j].IndexOf('|') + 1)) < System.Convert.ToDouble(array[num2].Substring(array[num2].IndexOf('|') + 1)))
					{
						text4 = array[j];
						array[j] = array[num2];
						array[num2] = text4;
					}
					num2++;
				}
			}
			for (int k = 0; k < sizeCount; k++)
			{
				if (array[k] != null)
				{
					namesListBox.Items.Add(array[k].Substring(0, array[k].IndexOf('|')));
					timesListBox.Items.Add(array[k].Substring(array[k].IndexOf('|') + 1));
				}
			}
			ResumeLayout(false);
			PerformLayout();
			streamReader.Close();
		}

		private void Write()
		{
			MessageBox messageBox = new MessageBox();
			messageBox.ShowDialog();
			System.IO.StreamWriter streamWriter = new System.IO.StreamWriter("Records.dat", false, System.Text.Encoding.Unicode);
			string text = time.ToString();
			// Inserts a comma before the last two digits, so 1234 becomes "12,34".
			text = text.Substring(0, text.Length - 2) + ',' + text.Substring(text.Length - 2);
			// The stored record is "size|aq|time".
			string text2 = fieldSize.ToString() + '|' + messageBox.aq + '|' + text;
			byte sizeCount = 0;
			byte slowestIndex = 0;
			double slowestTime = 0.0;
			byte index = 0;
			string text3 = "";
			// Counts this size's records and finds the slowest one; index counts only non-null
			// slots, so afterwards it points just past them.
			foreach (string text4 in records)
			{
				if (text4 != null)
				{
					if (text4[0] == fieldSize.ToString()[0])
					{
						text3 = text4.Substring(text4.IndexOf('|') + 1);
						if (System.Convert.ToDouble(text3.Substring(text3.IndexOf('|') + 1)) > slowestTime)
						{
							slowestTime = System.Convert.ToDouble(text3.Substring(text3.IndexOf('|') + 1));
							slowestIndex = index;
						}
						sizeCount++;
					}
					index++;
				}
			}
			// With ten or more records for this size, the slowest is overwritten when the new time
			// is faster. Otherwise the new record goes right after the last non-null entry.
			if (sizeCount >= 10)
			{
				if (System.Convert.ToDouble(text) < slowestTime)
				{
					records[slowestIndex] = text2;
				}
			}
			else
			{
				records[index] = text2;
			}
			index = 0;
			// Here index counts every slot, null or not, while LoadRecords uses the line number,
			// so both match only while the filled slots are contiguous from the start.
			foreach (string text5 in records)
			{
				if (text5 != null)
				{
					for (int j = 0; j < text5.Length; j++)
					{
						streamWriter.Write((char)(text5[j] + j + index));
					}
					streamWriter.WriteLine();
				}
				index++;
			}
			streamWriter.Close();
		}

		private void ResultsForm_Load(object sender, System.EventArgs e)
		{
			LoadSettings();
			ApplySkin();
			LoadLanguage();
			fieldSizeComboBox.SelectedText = fieldSize.ToString();
			if (!System.IO.File.Exists("Records.dat"))
			{
				// Creates an empty file so the reader in LoadRecords can open it.
				System.IO.File.Create("Records.dat").Close();
			}
			LoadRecords();
			if (!viewOnly)
			{
				Write();
				// Reloads so the list shows the record just written.
				LoadRecords();
			}
		}
	}
}

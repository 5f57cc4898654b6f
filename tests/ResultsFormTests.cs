/*
 * The tests drive the real message loop instead of calling form methods. A WinForms timer polls
 * the open forms every 100 ms, types a name into the name dialog and presses OK, then passes the
 * results window to a per-test callback. Exceptions from the callback are caught on the UI thread
 * and rethrown after Main returns. Tests share the working directory and Records.dat, so parallel
 * runs are disabled and the constructor resets the file.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace OneStep.Tests
{
	// Each test starts the program through Program.Main in the build's output folder, where the
	// shipped OneStep.ini, skin and language lie, and reads the windows while Application.Run runs.
	public class ResultsFormTests
	{
		/// <summary>
		/// xUnit builds a new instance per test, so this count starts at zero in each test.
		/// </summary>
		private int dialogsAnswered;

		public ResultsFormTests()
		{
			// Relative paths such as Records.dat, Skins and Languages then resolve inside the
			// output folder.
			System.Environment.CurrentDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
			System.IO.File.Delete("Records.dat");
		}

		// A record line as Write saves it: each character shifted up by its position plus the line's index.
		private static string Shifted(string line, int index)
		{
			// Example: Shifted("ab", 1) gives 'a'+0+1 = 'b' and 'b'+1+1 = 'd', so "bd".
			return new string(line.Select((c, i) => (char)(c + i + index)).ToArray());
		}

		private static void WriteRecords(params string[] lines)
		{
			// Select passes each element's position as the line index, so the first line is
			// shifted by 0, the second by 1.
			System.IO.File.WriteAllLines("Records.dat", lines.Select(Shifted), System.Text.Encoding.Unicode);
		}

		private static string[] Items(System.Windows.Forms.Form form, string listBoxName)
		{
			return ((System.Windows.Forms.ListBox)form.Controls[listBoxName]).Items.Cast<object>().Select(item => item.ToString()).ToArray();
		}

		// Runs Main with the arguments; answers the name dialog with the name, then hands the shown
		// results window to look, which leaves it open or closes it.
		private void RunMain(string[] args, string name, System.Action<System.Windows.Forms.Form> look)
		{
			// This stays set unless a ResultsForm is reached, so a run that never shows it fails.
			System.Exception failure = new System.Exception("the results window was not shown");
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += new System.EventHandler(((object sender, System.EventArgs e) => {
				// The last visible form in OpenForms is taken, so a name dialog shown over the
				// results window is answered first.
				System.Windows.Forms.Form form = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(f => f.Visible);
				if (form is MessageBox)
				{
					// Controls are found by their Name strings set in InitializeComponent, not by
					// field names.
					form.Controls["textBox1"].Text = name;
					((System.Windows.Forms.Button)form.Controls["button1"]).PerformClick();
					dialogsAnswered++;
				}
				else if (form is ResultsForm)
				{
					// Stopping first makes sure the results window is handled only once.
					timer.Stop();
					failure = null;
					try
					{
						look(form);
					}
					catch (System.Exception exception)
					{
						// Throwing here would escape inside Application.Run, so the error is kept
						// and rethrown after Main returns.
						failure = exception;
					}
					if (!form.IsDisposed)
					{
						// Closing ends Application.Run so Main can return, and the test still
						// fails.
						form.Close();
						failure = failure ?? new System.Exception("look left the results window open");
					}
				}
			}));
			timer.Start();
			Program.Main(args);
			timer.Dispose();
			if (failure != null)
			{
				throw failure;
			}
		}

		[Fact]
		public void ViewOnlyListsTheSizeFastestFirstAndTheComboBoxSwitchesSize()
		{
			// Three size-4 records are out of order, and one size-5 record must not appear.
			WriteRecords("4|Slow|20,00", "5|Five|30,00", "4|Fast|9,99", "4|Mid|12,34");
			string[][] lists = null;
			RunMain(new[] { "4" }, "Unused", form => {
				lists = new[] { Items(form, "listBox1"), Items(form, "listBox2"), null, null };
				((System.Windows.Forms.ComboBox)form.Controls["comboBox1"]).SelectedIndex = 1;
				lists[2] = Items(form, "listBox1");
				lists[3] = Items(form, "listBox2");
				((System.Windows.Forms.Button)form.Controls["button1"]).PerformClick();
			});
			Assert.Equal(new[] { "Fast", "Mid", "Slow" }, lists[0]);
			Assert.Equal(new[] { "9,99", "12,34", "20,00" }, lists[1]);
			Assert.Equal(new[] { "Five" }, lists[2]);
			Assert.Equal(new[] { "30,00" }, lists[3]);
			// Without TIME no name dialog appears.
			Assert.Equal(0, dialogsAnswered);
		}

		[Fact]
		public void AFinishedGameIsAskedForANameSavedShiftedAndListed()
		{
			string[][] lists = null;
			RunMain(new[] { "4", "1234" }, "Ann", form => {
				lists = new[] { Items(form, "listBox1"), Items(form, "listBox2") };
				form.Close();
			});
			Assert.Equal(1, dialogsAnswered);
			Assert.Equal(new[] { "Ann" }, lists[0]);
			Assert.Equal(new[] { "12,34" }, lists[1]);
			string saved = System.IO.File.ReadAllText("Records.dat", System.Text.Encoding.Unicode);
			// Only the new line is saved, shifted with index 0 and followed by a newline.
			Assert.Equal(Shifted("4|Ann|12,34", 0) + System.Environment.NewLine, saved);
		}

		[Fact]
		public void WithTenRecordsOfTheSizeANewOneTakesThePlaceOfTheSlowest()
		{
			// Times are n+10 except P3 at 90,00, the slowest. 500 hundredths is 5,00, faster than
			// all, so New comes first and P3 is dropped.
			string[] ten = Enumerable.Range(1, 10).Select(n => "4|P" + n + "|" + (n == 3 ? 90 : n + 10) + ",00").ToArray();
			WriteRecords(new[] { "5|Five|99,00" }.Concat(ten).ToArray());
			string[][] lists = null;
			RunMain(new[] { "4", "500" }, "New", form => {
				lists = new[] { Items(form, "listBox1"), null };
				((System.Windows.Forms.ComboBox)form.Controls["comboBox1"]).SelectedIndex = 1;
				lists[1] = Items(form, "listBox1");
				form.Close();
			});
			// A time slower than all ten leaves them as they are.
			string[] slower = null;
			// 9900 hundredths is 99,00, slower than every stored time.
			RunMain(new[] { "4", "9900" }, "Slower", form => {
				slower = Items(form, "listBox1");
				form.Close();
			});
			Assert.Equal(new[] { "New", "P1", "P2", "P4", "P5", "P6", "P7", "P8", "P9", "P10" }, lists[0]);
			Assert.Equal(new[] { "Five" }, lists[1]);
			Assert.Equal(lists[0], slower);
		}

		[Fact]
		public void TheWindowCarriesTheShippedSkinAndLanguage()
		{
			string[] skin = System.IO.File.ReadAllLines(System.IO.Path.Combine("Skins", "Default", "skin.ini"));
			string[] language = System.IO.File.ReadAllLines(System.IO.Path.Combine("Languages", "English.txt"));
			// For example, R=255, G=0, B=12 gives "255000012", compared with the text after '=' in
			// the skin lines.
			System.Func<System.Drawing.Color, string> nineDigits = color => color.R.ToString("000") + color.G.ToString("000") + color.B.ToString("000");
			RunMain(new string[0], "Unused", form => {
				Assert.NotNull(form.BackgroundImage);
				foreach (string controlName in new[] { "label1", "label2", "button1", "comboBox1", "listBox1", "listBox2" })
				{
					Assert.Equal(skin[0].Substring(skin[0].IndexOf('=') + 1), nineDigits(form.Controls[controlName].BackColor));
					Assert.Equal(skin[1].Substring(skin[1].IndexOf('=') + 1), nineDigits(form.Controls[controlName].ForeColor));
				}
				// Language lines carry their text from the fourth character on.
				Assert.Equal(language[0].Substring(3), form.Controls["label1"].Text);
				Assert.Equal(language[1].Substring(3), form.Controls["label2"].Text);
				Assert.Equal(language[2].Substring(3), form.Controls["button1"].Text);
				Assert.Equal(form.Controls["comboBox1"].Left, form.Controls["label2"].Right);
				form.Close();
			});
		}
	}
}

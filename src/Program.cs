using System;
using System.Windows.Forms;

namespace OneStep
{
	internal static class Program
	{
		// Usage: OneStep.exe [SIZE [TIME]]. SIZE is the field size (4 when absent); TIME, a finished
		// game's time in hundredths of a second, records that game, and without it the window only lists.
		[System.STAThread]
		internal static void Main(string[] args)
		{
			ResultsForm resultsForm = new ResultsForm();
			resultsForm.fieldSize = args.Length > 0 ? System.Convert.ToByte(args[0]) : (byte)4;
			resultsForm.time = args.Length > 1 ? System.Convert.ToInt32(args[1]) : 0;
			resultsForm.viewOnly = args.Length < 2;
			System.Windows.Forms.Application.Run(resultsForm);
		}
	}
}

using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DalleRex.CommonLib;
using Xunit;

public class PrintTests
{
	[Fact]
	public void PrintHelpers_PreviewMakesEveryPageOfTheReport()
	{
		TestEnv.NewFolder();
		PrintHelpers objPrint = new PrintHelpers("Report");
		ArrayList alPages = new ArrayList();
		Rectangle rcContents = Rectangle.Empty;
		objPrint.PageSetupEvent += delegate(object sender, ref PrintHelpers.PageSetupEventArgs e) { e.NumPages = 3; rcContents = e.Bounds; };
		objPrint.PrintReportEvent += delegate(object sender, PrintHelpers.PrintReportEventArgs e)
		{
			Assert.Equal(rcContents, e.Bounds);
			alPages.Add(objPrint.CurrentPage);
		};

		int iPreviews = 0;
		Timer objTimer = new Timer();
		objTimer.Interval = 100;
		objTimer.Tick += delegate
		{
			foreach (Form objForm in Application.OpenForms)
				if (objForm is PrintPreviewDialog && alPages.Count == 3)
				{
					iPreviews++;
					objForm.Close();
					objTimer.Stop();
					return;
				}
		};
		objTimer.Start();
		PageSettings objSettings = new PageSettings();
		Assert.Same(objSettings, objPrint.PrintReport(objSettings, true, null));
		objTimer.Dispose();

		Assert.Equal(1, iPreviews);
		Assert.Equal(new object[] { 1, 2, 3 }, alPages.ToArray());
		Assert.True(objPrint.PrintBounds.Contains(rcContents));
		Assert.Equal(objPrint.PrintBounds.Top + (int)(objPrint.HeaderFont.Height * 1.25) + (int)(objPrint.TitleFont.Height * 3.0), rcContents.Top);
	}

	[Fact]
	public void PrintHelpers_PrinterConfigIsSavedAndLoaded()
	{
		TestEnv.NewFolder();
		PageSettings objSettings = new PageSettings();
		objSettings.Margins = new Margins(10, 20, 30, 40);
		objSettings.Landscape = true;
		PrintHelpers.SavePrinterConfig("Report", ref objSettings);

		PageSettings objLoaded = null;
		Assert.True(PrintHelpers.LoadPrinterConfig("Report", ref objLoaded));
		Assert.Equal(new Margins(10, 20, 30, 40), objLoaded.Margins);
		Assert.True(objLoaded.Landscape);
		Assert.Equal(objSettings.PrinterSettings.PrinterName, objLoaded.PrinterSettings.PrinterName);

		PageSettings objUnknown = null;
		Assert.False(PrintHelpers.LoadPrinterConfig("Other", ref objUnknown));
		Assert.NotNull(objUnknown);
		Assert.True(PrintHelpers.LoadPrinterConfig("Other", ref objSettings));
	}

	[Fact]
	public void PrintHelpers_PrintsThroughThePrintDialog()
	{
		TestEnv.NewFolder();
		PrintHelpers objPrint = new PrintHelpers("Printed");
		ArrayList alPages = new ArrayList();
		objPrint.PageSetupEvent += delegate(object sender, ref PrintHelpers.PageSetupEventArgs e) { e.NumPages = 2; };
		objPrint.PrintReportEvent += delegate(object sender, PrintHelpers.PrintReportEventArgs e) { alPages.Add(objPrint.CurrentPage); };
		// The print dialog is accepted as it opens, with the default printer.
		Timer objTimer = new Timer();
		objTimer.Interval = 100;
		objTimer.Tick += delegate
		{
			foreach (Form objForm in Application.OpenForms)
				if (objForm.AcceptButton != null && objForm.Text == "Print")
				{
					objTimer.Stop();
					objForm.AcceptButton.PerformClick();
					return;
				}
		};
		objTimer.Start();
		objPrint.PrintReport(new PageSettings(), false, null);
		objTimer.Dispose();
		Assert.Equal(new object[] { 1, 2 }, alPages.ToArray());
	}
}

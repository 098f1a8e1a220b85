/*
 * Drives PrintHelpers through its two events: PageSetupEvent sets the page count and content
 * bounds, then PrintReportEvent runs once for each page, either drawing it or, with MeasureOnly,
 * only laying it out. The preview and print dialogs are modal, so PrintReport returns only once
 * they close; a WinForms Timer polls Application.OpenForms and dismisses them. Printer settings
 * are saved under a report name and loaded back by it.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DalleRex.CommonLib;
using Xunit;

public class PrintTests
{
	/// <summary>Previews a three-page report; gives each page the report drew ("m" when measured only).</summary>
	static ArrayList Preview(PrintHelpers objPrint, PageSettings objSettings, ref Rectangle rcContents)
	{
		ArrayList alPages = new ArrayList();
		Rectangle rcSetup = Rectangle.Empty;
		// The event args are passed by ref so the handler can set NumPages; the bounds are kept so
		// every page can be checked against them.
		objPrint.PageSetupEvent += delegate(object sender, ref PrintHelpers.PageSetupEventArgs e) { e.NumPages = 3; rcSetup = e.Bounds; };
		objPrint.PrintReportEvent += delegate(object sender, PrintHelpers.PrintReportEventArgs e)
		{
			Assert.Equal(rcSetup, e.Bounds);
			alPages.Add(e.MeasureOnly ? (object)"m" : objPrint.CurrentPage);
		};

		// The preview is closed once it has made its pages.
		int iPreviews = 0;
		Timer objTimer = new Timer();
		objTimer.Interval = 100;
		// The Timer ticks inside the preview's modal loop and closes it only once page 3 has been
		// made, so the report is never cut short.
		objTimer.Tick += delegate
		{
			foreach (Form objForm in Application.OpenForms)
				if (objForm is PrintPreviewDialog && objPrint.CurrentPage == 3)
				{
					iPreviews++;
					objForm.Close();
					objTimer.Stop();
					return;
				}
		};
		objTimer.Start();
		// When previewing, PrintReport returns the same PageSettings it was given.
		Assert.Same(objSettings, objPrint.PrintReport(objSettings, true, null));
		objTimer.Dispose();
		Assert.Equal(1, iPreviews);
		rcContents = rcSetup;
		return alPages;
	}

	[Fact]
	public void PrintHelpers_PreviewMakesEveryPageOfTheReport()
	{
		TestEnv.NewFolder();
		PrintHelpers objPrint = new PrintHelpers("Report");
		Rectangle rcContents = Rectangle.Empty;
		Assert.Equal(new object[] { 1, 2, 3 }, Preview(objPrint, new PageSettings(), ref rcContents).ToArray());
		Assert.True(objPrint.PrintBounds.Contains(rcContents));
		// Contents start below the header and title: the top of PrintBounds, plus 1.25 header-font
		// heights, plus three title-font heights, each truncated to int.
		Assert.Equal(objPrint.PrintBounds.Top + (int)(objPrint.HeaderFont.Height * 1.25) + (int)(objPrint.TitleFont.Height * 3.0), rcContents.Top);

		// A page range measures the pages before FromPage, then draws FromPage to ToPage.
		PageSettings objRange = new PageSettings();
		objRange.PrinterSettings.PrintRange = PrintRange.SomePages;
		objRange.PrinterSettings.FromPage = 2;
		objRange.PrinterSettings.ToPage = 3;
		Assert.Equal(new object[] { "m", 2, 3 }, Preview(new PrintHelpers("Range"), objRange, ref rcContents).ToArray());
	}

	[Fact]
	public void PrintHelpers_PrinterConfigIsSavedAndLoaded()
	{
		TestEnv.NewFolder();
		PageSettings objSettings = new PageSettings();
		objSettings.Margins = new Margins(10, 20, 30, 40);
		objSettings.Landscape = true;
		// Settings go in by ref; margins, orientation and printer name come back under the same
		// report name.
		PrintHelpers.SavePrinterConfig("Report", ref objSettings);

		PageSettings objLoaded = null;
		Assert.True(PrintHelpers.LoadPrinterConfig("Report", ref objLoaded));
		Assert.Equal(new Margins(10, 20, 30, 40), objLoaded.Margins);
		Assert.True(objLoaded.Landscape);
		Assert.Equal(objSettings.PrinterSettings.PrinterName, objLoaded.PrinterSettings.PrinterName);

		PageSettings objUnknown = null;
		Assert.False(PrintHelpers.LoadPrinterConfig("Other", ref objUnknown));
		Assert.NotNull(objUnknown);
		// An unknown name returns false, yet fills a null reference with new settings; with
		// objSettings already set, the same name gives true.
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
			// The timer stops before the click so it cannot click again while printing runs.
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
		// Both pages are drawn, numbered from 1, and none is measured only.
		Assert.Equal(new object[] { 1, 2 }, alPages.ToArray());
	}
}

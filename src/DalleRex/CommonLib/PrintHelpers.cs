/*
 * Prints a titled report through System.Drawing.Printing, drawing a header, title and footer on
 * each page and handing the rest of the page to subscribers of PageSetupEvent and
 * PrintReportEvent. PrintReport builds a PrintDocument and either shows a maximised preview or
 * goes straight to the print dialog. BeginPrint resets the page state. Each PrintPage then draws
 * the page furniture, asks PageSetupEvent for the page count once per run, and raises
 * PrintReportEvent to draw the body. The page counters, print bounds and StartItemIndex live on
 * the instance, so they carry from page to page within a run. LoadPrinterConfig and
 * SavePrinterConfig keep the printer name, margins and orientation in the config file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Drawing.Printing;

using Valmebex.Utilities;
using Valmebex.Printer;

namespace DalleRex.CommonLib 
{
	/// <summary>
	/// Summary description for PrintHelpers.
	/// </summary>
	public class PrintHelpers
	{
		/// <summary>
		/// The handler sets NumPages on the arguments, and PrintPage reads it back as the total
		/// page count for the run.
		/// </summary>
		public delegate void PageSetupEventHandler(object sender, ref PageSetupEventArgs e);
		public delegate void PrintReportEventHandler(object sender, PrintReportEventArgs e);

		public event PageSetupEventHandler PageSetupEvent;
		public event PrintReportEventHandler PrintReportEvent;

		/// <summary>
		/// Settings used by the Print button on the preview toolbar; PrintReport stores its
		/// argument here before the preview opens.
		/// </summary>
		private System.Drawing.Printing.PageSettings objEventClickPageSettings=new PageSettings();

		// Localisation
		private System.Resources.ResourceManager resourceManager = new ResourceManager("DalleRex.CommonLib.Language", Assembly.GetExecutingAssembly());

		private string m_Title="";
		/// <summary>
		/// Evaluated once, when the instance is created, so a long-lived instance keeps printing
		/// that day's date.
		/// </summary>
		private string m_HeaderLeftText=DateTime.Now.ToString("d MMMM yyyy");
		private string m_HeaderCenterText="";
		private string m_HeaderRightText="DalleRex";
		private string m_FooterLeftText="";
		private bool m_ShowCurrentPageDetails=true;
		private string m_FooterRightText=string.Format("© 2004-{0} Valmebex Ltd",  DateTime.Today.Year.ToString());

		public readonly System.Drawing.Font HeaderFont=new System.Drawing.Font("Arial",8);
		public readonly System.Drawing.Font TitleFont=new System.Drawing.Font("Arial",20);
		public readonly System.Drawing.SolidBrush PrintBrush=new System.Drawing.SolidBrush(System.Drawing.Color.Black);
		public readonly System.Drawing.Pen PrintLine=new System.Drawing.Pen(System.Drawing.Color.Black);

		// Font to use in report
		public const string FONT="Arial";

		private System.Drawing.Font m_objReportFont=new Font(FONT,12);
		public System.Drawing.Font ReportFont
		{
			get { return(m_objReportFont); }
			set	{ m_objReportFont=value; }
		}

		/// <summary>
		/// A table row is ReportFont.Height times this value; see GetTableRowHeight.
		/// </summary>
		public const double TABLE_ROW_MULIPLIER=2;
		public const double HEADER_MULIPLIER=1.25;
		public const int FOOTER_OFFSET=50;

		public const double TITLE_MULIPLIER=3;
		
		private int m_iPageNumber;
		/// <summary>
		/// Last page of a SomePages range; PrintPage stops asking for more pages once the page
		/// number reaches it.
		/// </summary>
		private int m_intSomePagesTo;
		/// <summary>
		/// Total pages reported by PageSetupEvent, where zero means it has not been asked yet in
		/// this run; CreatePrintingDialog reads the value left by the most recent run.
		/// </summary>
		private int m_iNumPages;
		
		public int CurrentPage
		{
			get { return(m_iPageNumber); }
		}

		private bool m_bAllowSomePagesPrint=true;
		public bool AllowSomePagesPrint
		{
			get { return(m_bAllowSomePagesPrint); }
			set	{ m_bAllowSomePagesPrint=value; }
		}

		/// <summary>
		/// Printable area measured on the first page of a run and reused for later pages; an empty
		/// rectangle forces a new measurement.
		/// </summary>
		private System.Drawing.Rectangle m_rcPrintBounds;
		public System.Drawing.Rectangle PrintBounds
		{
			get { return(m_rcPrintBounds); }
		}

		private int m_StartItemIndex;
		public int StartItemIndex
		{
			get { return(m_StartItemIndex); }
			set { m_StartItemIndex=value; }
		}

		public string Title
		{
			get { return(m_Title); }
			set { m_Title=value; }
		}

		public string HeaderLeftText
		{
			get { return(m_HeaderLeftText); }
			set { m_HeaderLeftText=value; }
		}

		public string HeaderCenterText
		{
			get { return(m_HeaderCenterText); }
			set { m_HeaderCenterText=value; }
		}

		public string HeaderRightText
		{
			get { return(m_HeaderRightText); }
			set { m_HeaderRightText=value; }
		}

		public string FooterLeftText
		{
			get { return(m_FooterLeftText); }
			set { m_FooterLeftText=value; }
		}

		public bool ShowCurrentPageDetails
		{
			get { return(m_ShowCurrentPageDetails); }
			set { m_ShowCurrentPageDetails=value; }
		}

		public string FooterRightText
		{
			get { return(m_FooterRightText); }
			set { m_FooterRightText=value; }
		}

		public class PageSetupEventArgs : EventArgs
		{
			public readonly System.Drawing.Graphics Graphics;
			public int NumPages;
			public System.Drawing.Rectangle Bounds;
			
			
			public PageSetupEventArgs(System.Drawing.Graphics objGraphics,
									  System.Drawing.Rectangle rcBounds)
			{
				Graphics=objGraphics;
				Bounds=rcBounds;
			}
		}

		public class PrintReportEventArgs : EventArgs
		{
			public readonly System.Drawing.Graphics Graphics;
			public readonly System.Drawing.Rectangle Bounds;
			public readonly bool MeasureOnly;
			
			public PrintReportEventArgs(System.Drawing.Graphics objGraphics,
										System.Drawing.Rectangle rcBounds,
										bool bMeasureOnly)
			{
				Graphics=objGraphics;
				Bounds=rcBounds;
				MeasureOnly=bMeasureOnly;
			}
		}

		public PrintHelpers(string strTitle)
		{
			Title=strTitle;
		}
		
		/// <summary>
		/// Runs at the start of every Print or preview, so each run starts with no pages, no known
		/// page count, item index zero and bounds that must be measured again.
		/// </summary>
		private void objPrintDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			m_iPageNumber=0;
			m_iNumPages=0;
			m_intSomePagesTo=0;
			StartItemIndex=0;
			m_rcPrintBounds=new Rectangle();
		}

		private void objPrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Counts from 1, because the first PrintPage of a run takes it from 0 to 1.
			m_iPageNumber++;

			if(m_rcPrintBounds.IsEmpty)
			{
				PrinterBounds objBounds=new PrinterBounds(e);
				m_rcPrintBounds=objBounds.Bounds;
			}
			
			Rectangle rcPage=m_rcPrintBounds;
			
			int iHeaderHeight=DrawHeader(e.Graphics,rcPage,HeaderLeftText,HeaderCenterText,HeaderRightText);
			// On the first page of a run m_iNumPages is still 0, so the page text is left out here
			// and drawn by the second DrawFooter call below; on later pages the same text is drawn
			// twice in the same place.
			int iFooterHeight=DrawFooter(e.Graphics,rcPage,FooterLeftText,
										 m_ShowCurrentPageDetails && m_iNumPages>0 ? string.Format("Page {0} / {1}",m_iPageNumber,m_iNumPages) : "",FooterRightText);
			int iTitleHeight=DrawTitle(e.Graphics,rcPage,iHeaderHeight,Title);

			// The body area lies between the title and the footer. For example, a page 1000 high
			// with header 17, title 96 and footer 17 leaves a body 870 high, starting 113 below
			// the page top.
			Rectangle rcContents=new Rectangle(rcPage.Left,rcPage.Top+iHeaderHeight+iTitleHeight,
											   rcPage.Width,rcPage.Height-iHeaderHeight-iTitleHeight-iFooterHeight);
			
			// First time thru get number of pages
			if(m_iNumPages==0)
			{
				PageSetupEventArgs objSetupEventArgs=new PageSetupEventArgs(e.Graphics,rcContents);
				// A handler must be subscribed, because the event is raised here without a check.
				PageSetupEvent(this,ref objSetupEventArgs);
				m_iNumPages=objSetupEventArgs.NumPages;

				if((e.PageSettings.PrinterSettings.PrintRange==PrintRange.SomePages))
				{
					m_intSomePagesTo=e.PageSettings.PrinterSettings.ToPage;
					// For a page range, the report runs in measure-only mode for pages 1 to
					// FromPage-1 to move StartItemIndex forward. For FromPage 3 and ToPage 5 it runs
					// twice, and printing starts at page 3.
					for(int x=1;x<e.PageSettings.PrinterSettings.FromPage;x++)
						PrintReportEvent(this,new PrintReportEventArgs(e.Graphics,rcContents,true));

					// Moves the counter to FromPage so the footer and the HasMorePages test use
					// real page numbers; with FromPage 3, the first sheet printed is numbered 3.
					m_iPageNumber=e.PageSettings.PrinterSettings.FromPage;
				}
			}

			// Update the page number now we know the amount of pages in the report
			DrawFooter(e.Graphics,rcPage,FooterLeftText,
				ShowCurrentPageDetails ? string.Format("Page {0} / {1}",m_iPageNumber,m_iNumPages) : "","");

			// Main print job
			PrintReportEvent(this,new PrintReportEventArgs(e.Graphics,rcContents,false));

			// For example, with 4 pages and AllPages, pages 1 to 3 report more pages and page 4
			// ends the run; with a range ending at ToPage 5, the run ends once the counter reaches
			// 5.
			if((e.PageSettings.PrinterSettings.PrintRange==PrintRange.AllPages))
				e.HasMorePages=(m_iPageNumber<m_iNumPages);
			else
				e.HasMorePages=(m_iPageNumber<m_intSomePagesTo);
		}

		/// <summary>
		/// Load a page setup (printer settings) from the config
		/// </summary>
		/// <param name="strPrintDescription"></param>
		/// <param name="objPageSettings"></param>
		/// <returns></returns>
		static public bool LoadPrinterConfig(string strPrintDescription,ref System.Drawing.Printing.PageSettings objPageSettings)
		{
			// Settings passed in are left untouched and the method returns true. Only for null
			// does it build new settings from the config, returning true only when an orientation
			// attribute was found.
			bool bDefaultSettings=(objPageSettings!=null);

			if(!bDefaultSettings)
			{
				objPageSettings=new PageSettings();

				ConfigFile objConfig=new ConfigFile();

				System.Xml.XmlElement xelPrinterStatus=objConfig.GetXMLElement(strPrintDescription);
				if(xelPrinterStatus!=null)
				{
					System.Xml.XmlElement xelDefaultPrinter=xelPrinterStatus.SelectSingleNode("DefaultPrinter") as System.Xml.XmlElement;
					if(xelDefaultPrinter!=null)
					{
						objPageSettings.PrinterSettings.PrinterName=xelDefaultPrinter.GetAttribute("name");
					}

					xelDefaultPrinter=xelPrinterStatus.SelectSingleNode("PageSetup") as System.Xml.XmlElement;
					if(xelDefaultPrinter!=null)
					{
						// Starts from the current margins, so a PageSetup element without a
						// margins attribute keeps them.
						string strMargins=string.Format("{0},{1},{2},{3}",objPageSettings.Margins.Left,objPageSettings.Margins.Top,objPageSettings.Margins.Right,objPageSettings.Margins.Bottom);
						
						if(xelDefaultPrinter.HasAttribute("margins"))
							strMargins=xelDefaultPrinter.GetAttribute("margins");
						
						// For example, "50,60,50,60" gives Left 50, Top 60, Right 50 and Bottom
						// 60.
						string[]astrMargins=strMargins.Split(new char[]{','});

						// A value with fewer than four comma-separated parts, or a part that is
						// not an integer, throws, and the exception leaves this method.
						objPageSettings.Margins.Left=int.Parse(astrMargins[0]);
						objPageSettings.Margins.Top=int.Parse(astrMargins[1]);
						objPageSettings.Margins.Right=int.Parse(astrMargins[2]);
						objPageSettings.Margins.Bottom=int.Parse(astrMargins[3]);

						if(xelDefaultPrinter.HasAttribute("orientation"))
						{
							// Any value other than "Landscape" gives portrait.
							objPageSettings.Landscape=xelDefaultPrinter.GetAttribute("orientation")=="Landscape";
							bDefaultSettings=true;
						}
					}
				}
			}

			return(bDefaultSettings);
		}
			
		/// <summary>
		/// Save the current printer settings to the config
		/// </summary>
		/// <param name="strPrintDescription"></param>
		/// <param name="objPageSettings"></param>
		static public void SavePrinterConfig(string strPrintDescription,ref System.Drawing.Printing.PageSettings objPageSettings)
		{
			ConfigFile objConfig=new ConfigFile();

			// Finds the element for this description, or creates it, then fills in the
			// DefaultPrinter and PageSetup children in the same format that LoadPrinterConfig
			// reads back.
			System.Xml.XmlElement xelPrinterStatus=objConfig.GetXMLElement(strPrintDescription);

			if(xelPrinterStatus==null)
				xelPrinterStatus=objConfig.CreateElement(strPrintDescription);

			System.Xml.XmlElement xelDefaultPrinter=xelPrinterStatus.SelectSingleNode("DefaultPrinter") as System.Xml.XmlElement;
			if(xelDefaultPrinter==null)
				xelDefaultPrinter=xelPrinterStatus.AppendChild(objConfig.CreateElement("DefaultPrinter")) as System.Xml.XmlElement;

			xelDefaultPrinter.SetAttribute("name",objPageSettings.PrinterSettings.PrinterName);

			xelDefaultPrinter=xelPrinterStatus.SelectSingleNode("PageSetup") as System.Xml.XmlElement;
			if(xelDefaultPrinter==null)
				xelDefaultPrinter=xelPrinterStatus.AppendChild(objConfig.CreateElement("PageSetup")) as System.Xml.XmlElement;

			xelDefaultPrinter.SetAttribute("margins",string.Format("{0},{1},{2},{3}",objPageSettings.Margins.Left,objPageSettings.Margins.Top,objPageSettings.Margins.Right,objPageSettings.Margins.Bottom));
			xelDefaultPrinter.SetAttribute("orientation",objPageSettings.Landscape ? "Landscape" : "Portrait");

			// Nothing is kept in the file until the element is written back here.
			objConfig.SetXMLElement(xelPrinterStatus);
		}

		public void ShrinkReportFont()
		{
			// Always rebuilds the font in FONT, whatever family was assigned before; for example,
			// 12 points becomes 11.5.
			m_objReportFont=new Font(FONT,m_objReportFont.Size-(float)0.5);
		}
		
		public int GetTableRowHeight()
		{
			// The result is truncated; for example, a font height of 19 gives a row of 38.
			return((int)(ReportFont.Height*TABLE_ROW_MULIPLIER));
		}

		/// <summary>
		/// Print the report
		/// </summary>
		/// <param name="objPageSettings"></param>
		/// <returns></returns>
		public PageSettings PrintReport(PageSettings objPageSettings,bool bPreview,Icon objIcon)
		{
			// Any exception while building or running the print, including one from a null
			// argument, is caught and reported with the no-printer message; the settings passed in
			// are returned either way.
			try
			{
				// Execute the print with the default page settings
				System.Drawing.Printing.PrintDocument objPrintDocument=new PrintDocument();

				objPrintDocument.PrinterSettings=objPageSettings.PrinterSettings;
				objPrintDocument.DocumentName=Title;
				objPrintDocument.PrintController=new StandardPrintController();
				objPrintDocument.DefaultPageSettings=objPageSettings;

				objPrintDocument.PrintPage+=new PrintPageEventHandler(objPrintDocument_PrintPage);
				objPrintDocument.BeginPrint+=new PrintEventHandler(objPrintDocument_BeginPrint);

				if(bPreview)
				{
					System.Windows.Forms.PrintPreviewDialog objPrintPreview=new PrintPreviewDialog();
					objPrintPreview.Icon=objIcon;
					objPrintPreview.Document=objPrintDocument;
					objPrintPreview.WindowState=FormWindowState.Maximized;

					// Change the existing print toolstrip button to point here
					ToolStripButton objNewPrintButton=new ToolStripButton();
					// The "..." suffix keeps the new button from matching the tooltip test below,
					// so the loop does not remove it again.
					objNewPrintButton.ToolTipText=resourceManager.GetString("srPrint")+"...";
					objNewPrintButton.ImageIndex=0;
					objNewPrintButton.Visible=true;
					objNewPrintButton.Tag="Print";

					for(int iControlIndex=0;iControlIndex<objPrintPreview.Controls.Count;iControlIndex++)
					{
						if(objPrintPreview.Controls[iControlIndex].GetType()==typeof(System.Windows.Forms.ToolStrip))
						{
							System.Windows.Forms.ToolStrip objInternalTs=objPrintPreview.Controls[iControlIndex] as ToolStrip;

							for(int iButtonIndex=0;iButtonIndex<objInternalTs.Items.Count;iButtonIndex++)
							{
								// Finds the built-in Print button by its localised tooltip, so
								// that text must match the preview's own tooltip.
								if(objInternalTs.Items[iButtonIndex].ToolTipText==resourceManager.GetString("srPrint"))
								{
									objInternalTs.Items.RemoveAt(iButtonIndex);
									objInternalTs.Items.Add(objNewPrintButton);
								}
							}

							// Routes toolbar clicks to objInternalTs_ItemClicked, which acts only
							// on the button tagged "Print".
							objInternalTs.ItemClicked+=new ToolStripItemClickedEventHandler(objInternalTs_ItemClicked);
						}
					}

					// Must be set before ShowDialog, because the toolbar Print button reads it
					// while the preview is open.
					objEventClickPageSettings=objPageSettings;
					objPrintPreview.ShowDialog();
					objPrintPreview.Dispose();
				} 
				else
					CreatePrintingDialog(objPrintDocument,objPageSettings);
			}
			catch
			{
				ModelessMessageBox.Show(resourceManager.GetString("strNoPrinterMsg"));
			}

			return(objPageSettings);
		}
		
		private int DrawTitle(Graphics objGraphics, Rectangle rcBounds, int iOffset, string strTitle)
		{
			// The title band is three title-font heights tall and sits just below the header, with
			// the text centred both ways; its height is returned so the body can start below it.
			Rectangle rcTitle=new Rectangle(rcBounds.Left,rcBounds.Top+iOffset,rcBounds.Width,(int)(TitleFont.Height*TITLE_MULIPLIER));
			StringFormat objFormat=new StringFormat();
			objFormat.LineAlignment=StringAlignment.Center;
			objFormat.Alignment=StringAlignment.Center;
			objGraphics.DrawString(strTitle,TitleFont,PrintBrush,rcTitle,objFormat);
			return(rcTitle.Height);
		}

		private int DrawHeader(Graphics objGraphics, Rectangle rcBounds, string strLeft, string strMid, string strRight)
		{
			StringFormat objFormat=new StringFormat();
			objFormat.LineAlignment=StringAlignment.Center;
			// The band is 1.25 header-font heights, truncated; for example, a font height of 14
			// gives 17. Empty strings are skipped.
			Rectangle rcheader=new Rectangle(rcBounds.Left,rcBounds.Top,rcBounds.Width,(int)(HeaderFont.Height*HEADER_MULIPLIER));
			if(strLeft.Length>0)
			{
				objFormat.Alignment=StringAlignment.Near;
				// The five spaces here, and after the right text, pad the text in from the edges
				// of the band.
				objGraphics.DrawString("     "+strLeft,HeaderFont,PrintBrush,rcheader,objFormat);
			}
			if(strMid.Length>0)
			{
				objFormat.Alignment=StringAlignment.Center;
				objGraphics.DrawString(strMid,HeaderFont,PrintBrush,rcheader,objFormat);
			}
			if(strRight.Length>0)
			{
				objFormat.Alignment=StringAlignment.Far;
				objGraphics.DrawString(strRight+"     ",HeaderFont,PrintBrush,rcheader,objFormat);
			}

			return(rcheader.Height);
		}

		private int DrawFooter(Graphics objGraphics, Rectangle rcBounds, string strLeft, string strMid, string strRight)
		{
			// The footer band starts one band height below rcBounds.Bottom, so it is drawn outside
			// the given bounds; the returned height is still subtracted from the body area.
			Rectangle rcFooter=new Rectangle(rcBounds.Left,rcBounds.Bottom+(int)(HeaderFont.Height*HEADER_MULIPLIER),rcBounds.Width,(int)(HeaderFont.Height*HEADER_MULIPLIER));
			StringFormat objFormat=new StringFormat();
			objFormat.LineAlignment=StringAlignment.Center;
			if(strLeft.Length>0)
			{
				objFormat.Alignment=StringAlignment.Near;
				objGraphics.DrawString("     "+strLeft,HeaderFont,PrintBrush,rcFooter,objFormat);
			}
			if(strMid.Length>0)
			{
				objFormat.Alignment=StringAlignment.Center;
				objGraphics.DrawString(strMid,HeaderFont,PrintBrush,rcFooter,objFormat);
			}
			if(strRight.Length>0)
			{
				objFormat.Alignment=StringAlignment.Far;
				objGraphics.DrawString(strRight+"     ",HeaderFont,PrintBrush,rcFooter,objFormat);
			}

			return(rcFooter.Height);
		}

		/// <summary>
		/// Prints with a new PrintDocument wired to the same PrintPage and BeginPrint handlers, so
		/// the page state is reset and the report is drawn again rather than reused from the
		/// preview.
		/// </summary>
		private void objInternalTs_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Which button was clicked
			if(e.ClickedItem.Tag as string=="Print")
			{
				// Execute the print with the default page settings
				PrintDocument objNewPrintDocument=new PrintDocument();

				objNewPrintDocument.PrinterSettings=objEventClickPageSettings.PrinterSettings;
				objNewPrintDocument.DocumentName=Title;
				objNewPrintDocument.PrintController=new StandardPrintController();
				objNewPrintDocument.DefaultPageSettings=objEventClickPageSettings;

				objNewPrintDocument.PrintPage+=new PrintPageEventHandler(objPrintDocument_PrintPage);
				objNewPrintDocument.BeginPrint+=new PrintEventHandler(objPrintDocument_BeginPrint);

				CreatePrintingDialog(objNewPrintDocument,objEventClickPageSettings);
			}
		}

		private void CreatePrintingDialog(System.Drawing.Printing.PrintDocument a_objPrintDocument, System.Drawing.Printing.PageSettings a_objPageSettings)
		{
			// Always show the printer dialog
			PrintDialog objPrintDialog=new PrintDialog();
			objPrintDialog.Document=a_objPrintDocument;
			// A page range is offered only if the most recent run found more than one page; before
			// any run m_iNumPages is 0, so it is not offered.
			objPrintDialog.AllowSomePages=(m_iNumPages>1) && m_bAllowSomePagesPrint;
			objPrintDialog.PrinterSettings.MinimumPage=objPrintDialog.PrinterSettings.FromPage=1;
			if(objPrintDialog.AllowSomePages)
				objPrintDialog.PrinterSettings.MaximumPage=objPrintDialog.PrinterSettings.ToPage=m_iNumPages;
			else
				objPrintDialog.PrinterSettings.MaximumPage=objPrintDialog.PrinterSettings.ToPage=2;

			if(objPrintDialog.ShowDialog()==DialogResult.OK)
			{
				a_objPrintDocument.Print();
				// After printing, the range on the dialog's settings is set back to AllPages.
				objPrintDialog.PrinterSettings.DefaultPageSettings.PrinterSettings.PrintRange=PrintRange.AllPages;
			}
		}
	}
}

/*
 * Drives the library's Windows Forms controls on forms shown by TestEnv.ShowForm, checking state
 * and, for drawn controls, pixels. Protected event methods and private fields are reached by
 * reflection (OnColumnClick, OnMouseDown, OnPaintBackground, m_Sec, m_bmpNoStatus) to simulate
 * input and to read internal state. Child controls are found by their Name, so renaming a field
 * inside a control breaks these tests. Tests whose controls save settings call TestEnv.NewFolder
 * first, even where they ignore the folder it returns.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using DalleRex.CommonLib;
using Valmebex.Utilities;
using Xunit;

public class ControlsTests
{
	/// <summary>
	/// Searches all descendants by Name and takes the first match; if there is none, indexing the
	/// empty array throws, and if the control is of another type, the cast throws.
	/// </summary>
	static T Find<T>(Control objParent, string strName) where T : Control
	{
		return (T)objParent.Controls.Find(strName, true)[0];
	}

	[Fact]
	public void ProgressForm_ShowsSubtitleIncrementsAndCloses()
	{
		// The returned folder is not used. The call is made for the position the dialog saves on
		// closing, which is read back below through a ConfigFile built with no arguments.
		TestEnv.NewFolder();
		using (Form objOwner = TestEnv.ShowForm())
		{
			ProgressForm objProgress = new ProgressForm(10);
			int iCancelled = 0;
			objProgress.evtCancel += delegate { iCancelled++; };
			// ShowDialogEx returns straight away, since the test goes on to work with the shown
			// form.
			objProgress.ShowDialogEx(objOwner);
			objProgress.UpdateProcessType(ProcessType.BackUp, true);
			// Increment with a name both moves the bar on by one and shows the name.
			objProgress.Increment("file");
			Application.DoEvents();

			Assert.True(objProgress.Visible);
			Assert.Equal("Backing up files...", Find<Label>(objProgress, "m_lblSubTitle").Text);
			Assert.Equal("file", Find<Label>(objProgress, "m_lblFileName").Text);
			Assert.Equal(1, Find<ProgressBar>(objProgress, "m_objProgressBar").Value);

			objProgress.Close();	// a plain close is refused, and asks to cancel
			Assert.True(objProgress.Visible);
			Assert.Equal(1, iCancelled);
			objProgress.Location = new System.Drawing.Point(70, 80);
			// CloseEx is the close that goes through, and it saves the position set just before,
			// so X reads back as 70.
			objProgress.CloseEx();
			Assert.True(TestEnv.Pump(() => !objProgress.Visible));
			Assert.Equal(1, iCancelled);
			// The -1 default would appear if no position had been saved.
			Assert.Equal(70, new ConfigFile().GetInteger("ProgressDialog", "X", -1));

			// One step a file, and the last item closes it without cancelling.
			ProgressForm objSteps = new ProgressForm(10);
			iCancelled = 0;
			objSteps.evtCancel += delegate { iCancelled++; };
			objSteps.ShowDialogEx(objOwner);
			objSteps.UpdateNameOfFile("a");
			objSteps.UpdateNameOfFile("b");
			// UpdateNameOfFile also moves the bar on by one step, so two names put it at 2.
			Assert.Equal(2, Find<ProgressBar>(objSteps, "m_objProgressBar").Value);
			for (int i = 2; i < 10; i++)
				objSteps.Increment();
			// Eight more increments reach 10 of 10, and reaching the maximum closes the dialog
			// without raising evtCancel.
			Assert.True(TestEnv.Pump(() => !objSteps.Visible));
			Assert.Equal(0, iCancelled);

			// The next one opens where the last one closed; its Cancel button raises evtCancel
			// and closes it.
			ProgressForm objNext = new ProgressForm();
			iCancelled = 0;
			objNext.evtCancel += delegate { iCancelled++; };
			objNext.ShowDialogEx(objOwner);
			Application.DoEvents();
			Assert.Equal(new System.Drawing.Point(70, 80), objNext.Location);
			// PerformClick on the button found by its name simulates a user's click.
			Find<Button>(objNext, "m_btnCancel").PerformClick();
			Assert.True(TestEnv.Pump(() => !objNext.Visible));
			Assert.Equal(1, iCancelled);
		}
	}

	[Fact]
	public void AnimationCtrl_OpensAndPlaysAnExistingFileOnly()
	{
		string strClip = Path.Combine(TestEnv.NewFolder(), "clip.avi");
		// The file holds only four bytes, yet IsOpen and IsPlaying are expected to be true for it.
		File.WriteAllText(strClip, "RIFF");
		AnimationCtrl objAnimation = new AnimationCtrl();
		using (TestEnv.ShowForm(objAnimation))
		{
			// Setting FileName opens the clip and starts playing it at once.
			objAnimation.FileName = strClip;
			Assert.True(objAnimation.IsOpen);
			Assert.True(objAnimation.IsPlaying);
			objAnimation.Stop();
			Assert.False(objAnimation.IsPlaying);
			objAnimation.Close();
			Assert.False(objAnimation.IsOpen);

			// A missing file leaves the control closed and not playing, with no exception.
			objAnimation.FileName = strClip + ".missing";
			Assert.False(objAnimation.IsOpen);
			Assert.False(objAnimation.IsPlaying);

			objAnimation.AVIAnimationStyle = AnimationCtrl.AnimationStyle.CopyFile;
			// Changing the style alone is expected to give an open animation, even though FileName
			// still names the missing file.
			Assert.True(objAnimation.IsOpen);
		}
	}

	[Fact]
	public void FixFPU_ResetFPU_RestoresRoundToNearest()
	{
		FixFPU._controlfp(0x200, 0x300);	// round up
		FixFPU.ResetFPU();
		// _controlfp with a mask of zero changes no bits and only returns the current control
		// word.
		int iWord = FixFPU._controlfp(0, 0);
		Assert.Equal(0, iWord & 0x300);
		Assert.Equal(0x1F, iWord & 0x1F);	// every exception masked
	}

	[Fact]
	public void FormUtilities_FormPositionAndRecursiveHelpers()
	{
		// Saving and restoring both go through this ConfigFile, so the first form can be disposed
		// before the second reads its bounds back.
		ConfigFile objConfig = new ConfigFile(TestEnv.NewFolder());
		using (Form objForm = new Form())
		{
			// With Manual, the form keeps the location it is given rather than one Windows
			// chooses, so the saved bounds are its own.
			objForm.StartPosition = FormStartPosition.Manual;
			objForm.SetBounds(40, 50, 300, 200);
			FormUtilities.SaveFormPosition(objForm, objConfig);
		}
		using (Form objForm = new Form())
		{
			objForm.StartPosition = FormStartPosition.Manual;
			FormUtilities.RestoreFormPosition(objForm, objConfig);
			Assert.Equal(new System.Drawing.Rectangle(40, 50, 300, 200), objForm.Bounds);
			Assert.Equal(FormWindowState.Normal, objForm.WindowState);
		}
		// The test writes State itself, so "maximised" is the exact text RestoreFormPosition is
		// expected to accept.
		objConfig.SetString("WindowPosition", "State", "maximised");
		using (Form objForm = new Form())
		{
			FormUtilities.RestoreFormPosition(objForm, objConfig);
			Assert.Equal(FormWindowState.Maximized, objForm.WindowState);
		}

		Panel objPanel = new Panel();
		TextBox objText = new TextBox();
		objPanel.Controls.Add(objText);
		ArrayList alVisited = new ArrayList();
		// The parent is visited first and then its children; the last argument is passed to each
		// call unchanged.
		FormUtilities.RecurseContols(objPanel, delegate(Control c, object o) { alVisited.Add(c); }, null);
		Assert.Equal(new object[] { objPanel, objText }, alVisited.ToArray());
		// A null callback throws a plain Exception.
		Assert.Throws<Exception>(() => FormUtilities.RecurseContols(objPanel, null, null));

		int iChanged = 0;
		EventHandler objHandler = delegate { iChanged++; };
		// The handler is attached by event name to every control in the tree, so the change on the
		// nested TextBox counts once; after unassigning, the second change does not count.
		FormUtilities.RecursiveEventAssign(objPanel, "TextChanged", objHandler);
		objText.Text = "x";
		FormUtilities.RecursiveEventUnassign(objPanel, "TextChanged", objHandler);
		objText.Text = "y";
		Assert.Equal(1, iChanged);

		FormUtilities.RecursivePropertyAssign(objPanel, "Tag", "tag");
		Assert.Equal("tag", objText.Tag);
		// The parent is disabled as well as its children.
		FormUtilities.EnableControlAndAllChildren(objPanel, false);
		Assert.False(objText.Enabled);
		Assert.False(objPanel.Enabled);
	}

	[Fact]
	public void ListViewEx_PopulatesSortsAndCopies()
	{
		System.Data.DataTable objTable = new System.Data.DataTable();
		objTable.Columns.Add("Name", typeof(string));
		objTable.Columns.Add("When", typeof(string));
		// The dates are stored as text, so their order comes from DateColumns; the Name, When and
		// Count orders all differ.
		objTable.Columns.Add("Count", typeof(int));
		objTable.Rows.Add("b", "2024-02-10", 1);
		objTable.Rows.Add("a", "2024-11-01", 2);
		objTable.Rows.Add("c", "2023-12-31", 3);
		System.Data.DataSet objData = new System.Data.DataSet();
		objData.Tables.Add(objTable);

		ListViewEx objList = new ListViewEx();
		objList.View = View.Details;
		objList.DateColumns = new int[] { 1 };
		using (TestEnv.ShowForm(objList))
		{
			// The ArrayList gives one Tag for each row, in table order.
			objList.PopulateFromDataSet(objData, new ArrayList(new object[] { "tb", "ta", "tc" }));
			// The int column is right-aligned.
			Assert.Equal(HorizontalAlignment.Right, objList.Columns[2].TextAlign);
			Assert.Equal("ta", objList.Items[1].Tag);

			// true sorts ascending, so this gives a b c.
			objList.Sort(0, true);
			Assert.Equal("a b c", Names(objList));
			// A click on the sorted column turns its order round.
			typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(objList, new object[] { new ColumnClickEventArgs(0) });
			Assert.Equal("c b a", Names(objList));
			objList.Sort(1, true);	// dates, not text: 2023-12-31 < 2024-02-10 < 2024-11-01
			Assert.Equal("c b a", Names(objList));

			objList.CopyToClipboard();
			// The copy is tab-separated, with a header row and a newline after every row, in the
			// current sort order.
			Assert.Equal("Name\tWhen\tCount\nc\t2023-12-31\t3\nb\t2024-02-10\t1\na\t2024-11-01\t2\n", Clipboard.GetText());
		}
	}

	/// <summary>
	/// Joins the item texts with spaces, so a whole order can be compared as one string such as "a
	/// b c".
	/// </summary>
	static string Names(ListView objList)
	{
		string[] arNames = new string[objList.Items.Count];
		for (int i = 0; i < arNames.Length; i++)
			arNames[i] = objList.Items[i].Text;
		return string.Join(" ", arNames);
	}

	[Fact]
	public void MessageTip_ShowsTextAndAlertThenHidesAfterTenSeconds()
	{
		MessageTip objTip = new MessageTip();
		using (TestEnv.ShowForm(objTip))
		{
			// Empty text hides the tip.
			objTip.Text = "";
			Assert.False(objTip.Visible);
			objTip.Alert = "careful";
			Assert.True(objTip.Visible);
			// An alert shows the tip on IndianRed; plain text afterwards turns it LightYellow.
			Assert.Equal(System.Drawing.Color.IndianRed, objTip.BackColor);
			objTip.Text = "hello";
			Assert.True(objTip.Visible);
			// The text goes into the tip's first child control.
			Assert.Equal("hello", objTip.Controls[0].Text);
			Assert.Equal(System.Drawing.Color.LightYellow, objTip.BackColor);
			// It opens at the cursor.
			objTip.FindForm().Location = new System.Drawing.Point(50, 40);
			// The cursor is put 30,20 into the tip's parent, in screen terms, so the expected
			// Location in parent coordinates is exactly 30,20.
			Cursor.Position = objTip.Parent.PointToScreen(new System.Drawing.Point(30, 20));
			objTip.Text = "here";
			Assert.Equal(new System.Drawing.Point(30, 20), objTip.Location);
			DateTime dtShown = DateTime.Now;
			Assert.True(TestEnv.Pump(() => !objTip.Visible, 30));
			// The tip hides on its own; checking for more than nine seconds allows for timer
			// jitter around the ten in the test's name.
			Assert.True(DateTime.Now - dtShown > TimeSpan.FromSeconds(9));
		}
	}

	[Fact]
	public void StatusControl_MarkersLayoutsAndClick()
	{
		StatusControl objStatus = new StatusControl();
		objStatus.Good = 25;
		// With Good at 25 and Bad at 20, positions 30, 22 and 10.5 fall in the excellent, good and
		// bad bands.
		objStatus.Bad = 20;
		using (TestEnv.ShowForm(objStatus))
		{
			// The private bitmap is read by reflection to check it is loaded once the control is
			// shown.
			Assert.NotNull(typeof(StatusControl).GetField("m_bmpNoStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(objStatus));
			objStatus.StatusPosition = 30;
			Assert.True(objStatus.IsExcellent());
			objStatus.StatusPosition = 22;
			Assert.True(objStatus.IsGood());
			Assert.False(objStatus.IsExcellent());
			objStatus.StatusPosition = 10.5;
			Assert.True(objStatus.IsBad());
			Assert.Equal("10%", objStatus.CurrentPositionText);
			objStatus.DataUnitType = typeof(double);
			// Before DataUnitType is set, 10.5 shows as 10%; as double it shows two decimals, so
			// the unit type picks the format.
			Assert.Equal("10.50%", objStatus.CurrentPositionText);

			objStatus.StepSize = 30;
			objStatus.StatusPosition = 90;
			objStatus.Step();
			// Stepping 30 from 90 would give 120, but the position stops at 100.
			Assert.Equal(100, objStatus.StatusPosition);
			objStatus.Reset();
			Assert.Equal(0, objStatus.StatusPosition);

			// Goes through every style, with Updating on only for style 0, so any layout or
			// updating switch that throws fails the test.
			foreach (int iStyle in new int[] { StatusControl.StyleBottomToTop, StatusControl.StyleLeftToRight, StatusControl.StyleLeftToRightVertText, 0 })
			{
				objStatus.AnimationStyle = iStyle;
				objStatus.Updating = iStyle == 0;
			}

			StatusControl objClicked = null;
			objStatus.ClickEx += delegate(StatusControl sender) { objClicked = sender; };
			// A right-button mouse-down sent through the protected OnMouseDown raises ClickEx with
			// the control as sender.
			typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(objStatus, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
			Assert.Same(objStatus, objClicked);

			// The bar fills from StartPoint: empty at 50 of 50 to 100.
			objStatus.AnimationStyle = StatusControl.StyleLeftToRight;
			objStatus.Updating = false;
			objStatus.ShowMarkers = false;
			objStatus.StartPoint = 50;
			objStatus.StatusPosition = 50;
			Assert.Equal(0, BarPixels(objStatus));
			objStatus.StatusPosition = 75;
			Assert.True(BarPixels(objStatus) > 0);
		}
	}

	/// <summary>
	/// Renders the control into a bitmap of its own size and counts pixels whose ARGB value is
	/// exactly LimeGreen; a colour that is only close is not counted.
	/// </summary>
	static int BarPixels(StatusControl objStatus)
	{
		int iCount = 0;
		using (System.Drawing.Bitmap objBitmap = new System.Drawing.Bitmap(objStatus.Width, objStatus.Height))
		{
			objStatus.DrawToBitmap(objBitmap, new System.Drawing.Rectangle(0, 0, objStatus.Width, objStatus.Height));
			for (int x = 0; x < objStatus.Width; x++)
				for (int y = 0; y < objStatus.Height; y++)
					if (objBitmap.GetPixel(x, y).ToArgb() == System.Drawing.Color.LimeGreen.ToArgb())
						iCount++;
		}
		return iCount;
	}

	[Fact]
	public void DigitalTimerCtrl_CountsDownToZero()
	{
		DigitalTimerCtrl objTimer = new DigitalTimerCtrl();
		using (TestEnv.ShowForm(objTimer))
		{
			int iDone = 0;
			objTimer.CountDownDone += delegate { iDone++; };
			objTimer.Time = new TimeSpan(0, 0, 2);
			objTimer.ClockType = ClockType.CountDown;
			objTimer.Start();
			// CountDownDone is awaited through Pump, and the DoEvents after it lets any further
			// tick run, so a second raise would show up in iDone.
			Assert.True(TestEnv.Pump(() => iDone > 0, 30));
			Application.DoEvents();
			Assert.Equal(1, iDone);

			// A stop watch counts up from Time and raises nothing.
			objTimer.ClockType = ClockType.StopWatch;
			objTimer.Step();
			objTimer.Step();
			Assert.Equal(1, iDone);
			// Two steps up from Time's two seconds leave 4 in m_Sec, which is read by reflection.
			Assert.Equal(4, typeof(DigitalTimerCtrl).GetField("m_Sec", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(objTimer));
		}

		// One that is not loaded yet, as on a tab page not shown, counts without drawing.
		DigitalTimerCtrl objHidden = new DigitalTimerCtrl();
		objHidden.Time = new TimeSpan(0, 0, 5);
		// This timer is never shown, yet Step still counts it down from 5 to 4, so its ClockType
		// before any is set counts down.
		objHidden.Step();
		Assert.Equal(4, typeof(DigitalTimerCtrl).GetField("m_Sec", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(objHidden));
	}

	/// <summary>
	/// Compares colours by the sum of their R, G and B differences, which must stay under 24, so
	/// slight colour differences in the rendered gradient are allowed; alpha is ignored.
	/// </summary>
	static void AssertNear(System.Drawing.Color objExpected, System.Drawing.Color objActual)
	{
		Assert.True(Math.Abs(objExpected.R - objActual.R) + Math.Abs(objExpected.G - objActual.G) + Math.Abs(objExpected.B - objActual.B) < 24, objExpected + " != " + objActual);
	}

	[Fact]
	public void LabelEx_PaintsACaptionGradient()
	{
		LabelEx objLabel = new LabelEx();
		objLabel.Size = new System.Drawing.Size(100, 40);
		using (TestEnv.ShowForm(objLabel))
		using (System.Drawing.Bitmap objBitmap = new System.Drawing.Bitmap(100, 40))
		{
			objLabel.DrawToBitmap(objBitmap, new System.Drawing.Rectangle(0, 0, 100, 40));
			System.Drawing.Color objActive = System.Drawing.SystemColors.ActiveCaption, objInactive = System.Drawing.SystemColors.InactiveCaption;
			// Column 50 at the top, middle and bottom shows the gradient running from
			// ActiveCaption at the edges to InactiveCaption in the middle.
			AssertNear(objActive, objBitmap.GetPixel(50, 0));
			AssertNear(objInactive, objBitmap.GetPixel(50, 19));
			AssertNear(objActive, objBitmap.GetPixel(50, 39));

			// A repainted strip takes its part of the label's gradient.
			using (System.Drawing.Graphics objGraphics = System.Drawing.Graphics.FromImage(objBitmap))
				typeof(Control).GetMethod("OnPaintBackground", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(objLabel, new object[] { new PaintEventArgs(objGraphics, new System.Drawing.Rectangle(0, 20, 100, 10)) });
			// Row 20 is painted with a 10-pixel strip clipped from row 20, yet it matches the full
			// label's middle row, not the top of a fresh gradient.
			AssertNear(objInactive, objBitmap.GetPixel(50, 20));
		}
	}

	[Fact]
	public void PWKeyPress_ValidatesKeysAndCopiesAndPastesPhoneNumbers()
	{
		// The separator comes from the current culture, so these checks hold under any culture.
		char chSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
		Assert.False(PWKeyPress.Validate("12", '3'));
		Assert.True(PWKeyPress.Validate("12", 'a'));
		Assert.False(PWKeyPress.Validate("12", '-'));
		Assert.True(PWKeyPress.Validate("-12", '-'));
		Assert.False(PWKeyPress.Validate("12", chSeparator, true));
		Assert.True(PWKeyPress.Validate("1" + chSeparator + "2", chSeparator, true));
		Assert.True(PWKeyPress.Validate("12", chSeparator, false));
		// Validate returns true for a key to refuse. A digit passes and a letter is refused; a
		// minus is refused only once the text has one; with the third argument true, a separator
		// is refused only once the text has one; with it false, a separator is always refused;
		// backspace passes.
		Assert.False(PWKeyPress.Validate("12", '\b'));
		Assert.False(PWKeyPress.ValidatePhoneNumber(','));
		Assert.True(PWKeyPress.ValidatePhoneNumber('+'));
		Assert.False(PWKeyPress.ValidateFileName(':'));
		// For these two helpers, the pinned results give false for ':' and true for 'a' as a file
		// name, and false for ',' and true for '+' as a phone character.
		Assert.True(PWKeyPress.ValidateFileName('a'));

		TextBox objText = new TextBox();
		using (TestEnv.ShowForm(objText))
		{
			objText.Text = "0123456";
			objText.Select(1, 3);
			KeyEventArgs objCopy = new KeyEventArgs(Keys.Control | Keys.C);
			Assert.True(PWKeyPress.CopyPasteTextBox(objText, objCopy));
			Assert.True(objCopy.Handled);
			// Ctrl+C copies only the selection, "123" from Select(1, 3), and marks the key as
			// handled.
			Assert.Equal("123", Clipboard.GetText());

			Clipboard.SetText("+44123");
			objText.Text = "";
			Assert.True(PWKeyPress.CopyPasteTextBox(objText, new KeyEventArgs(Keys.Control | Keys.V)));
			// Ctrl+V pastes clipboard text made of phone characters into the empty box.
			Assert.Equal("+44123", objText.Text);

			Clipboard.SetText("abc");
			Assert.False(PWKeyPress.CopyPasteTextBox(objText, new KeyEventArgs(Keys.Control | Keys.V)));
			// Text with letters is refused: the call returns false and the box keeps its text.
			Assert.Equal("+44123", objText.Text);
			// Without Control, V is not treated as a paste.
			Assert.False(PWKeyPress.CopyPasteTextBox(objText, new KeyEventArgs(Keys.V)));
		}
	}

	[Fact]
	public void PropertiesControl_CategoriesPagesSelectionAndRemoval()
	{
		PropertiesControl objProperties = new PropertiesControl();
		Panel objPanel = new Panel();
		// The panel's size is the base for the FitPages arithmetic at the end.
		objPanel.Size = new System.Drawing.Size(472, 288);
		objPanel.Controls.Add(objProperties);
		using (TestEnv.ShowForm(objPanel))
		{
			TreeNode objGeneral = objProperties.AddCategory("General");
			// Nested and Other are both subcategories of General.
			TreeNode objNested = objProperties.AddCategory("Nested", objGeneral);
			TreeNode objOther = objProperties.AddCategory("Other", objGeneral);
			Control objOne = objProperties.AddPage(objGeneral, new Panel { Text = "One", Size = new System.Drawing.Size(400, 300) });
			Control objTwo = objProperties.AddPage(objGeneral, new Panel { Text = "Two", Size = new System.Drawing.Size(300, 250) });
			Control objThree = objProperties.AddPage(objNested, new Panel { Text = "Three" });
			// AddPage returns the page it is given, and each page is found later by its Text.
			Control objFour = objProperties.AddPage(objOther, new Panel { Text = "Four" });

			ArrayList alSelected = new ArrayList();
			objProperties.OnAfterNodeSelectedEventHandler += delegate(object sender, TreeViewEventArgs e) { alSelected.Add(e.Node.Tag); };
			objProperties.SelectedPage = objTwo;
			Assert.Same(objTwo, objProperties.SelectedPage);
			Assert.True(objTwo.Visible);
			Assert.False(objOne.Visible);
			// Setting SelectedPage shows only that page and raises the after-select event once,
			// with the page as the node's Tag.
			Assert.Equal(new object[] { objTwo }, alSelected.ToArray());

			Assert.Same(objThree, objProperties.GetPageNode("THREE"));
			Assert.Null(objProperties.GetPageNode("General"));
			Assert.Same(objGeneral, objProperties.GetCategoryNode("general"));
			Assert.Same(objNested, objProperties.GetCategoryNode("Nested"));
			// Both lookups ignore case, and neither finds the other kind's names: a category is no
			// page and a page is no category.
			Assert.Null(objProperties.GetCategoryNode("One"));
			Assert.Equal(new object[] { "General" }, objProperties.GetCategories().ToArray());
			// Only top-level categories are listed, and General's pages come in the order they
			// were added, without its subcategories' pages.
			Assert.Equal(new object[] { objOne, objTwo }, objProperties.GetCategoryPages("General").ToArray());

			objProperties.RemovePage(objOne);
			Assert.Equal(new object[] { objTwo }, objProperties.GetCategoryPages("General").ToArray());
			objProperties.RemovePage(objFour);	// under the second subcategory
			Assert.Null(objProperties.GetPageNode("Four"));
			objProperties.RemoveCategory(objNested);
			// Removing a category also takes it out of lookup.
			Assert.Null(objProperties.GetCategoryNode("Nested"));

			// The parent grows so that the largest page left (300 by 250) fits beside the tree.
			objProperties.FitPages();
			Assert.Equal(250, objPanel.Height);
			// The expected width reduces to TreeWidth + 3 + 300, and the height is exactly the
			// page's 250.
			Assert.Equal(472 + 300 - (472 - objProperties.TreeWidth - 3), objPanel.Width);

			objProperties.DockFillPages = true;
			// Setting DockFillPages also changes pages that were added earlier.
			Assert.Equal(DockStyle.Fill, objTwo.Dock);
			Assert.True(objProperties.DockFillPages);
		}
	}
}

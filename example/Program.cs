using System;
using System.Windows.Forms;
using DalleRex.CommonLib;
using Valmebex.Utilities;

/// <summary>
/// A main form hosting a PropertiesControl with two pages: a StatusControl, and a
/// DigitalTimerCtrl counting down. The window's position is kept in the settings file.
/// </summary>
static class Program
{
	[STAThread]
	static void Main()
	{
		Application.EnableVisualStyles();

		Form objForm = new Form();
		objForm.Text = "DalleRex.CommonLib example";
		objForm.StartPosition = FormStartPosition.Manual;
		objForm.Size = new System.Drawing.Size(520, 320);
		ConfigFile objConfig = new ConfigFile();
		FormUtilities.RestoreFormPosition(objForm, objConfig);
		objForm.FormClosing += delegate { FormUtilities.SaveFormPosition(objForm, objConfig); };

		PropertiesControl objProperties = new PropertiesControl();
		objProperties.Dock = DockStyle.Fill;
		objForm.Controls.Add(objProperties);

		StatusControl objStatus = new StatusControl();
		objStatus.Text = "Status";

		DigitalTimerCtrl objTimer = new DigitalTimerCtrl();
		objTimer.Text = "Timer";
		objTimer.Height = 130;
		objTimer.Time = new TimeSpan(0, 1, 30);
		objTimer.ClockType = ClockType.CountDown;
		objTimer.CountDownDone += delegate { objStatus.StatusPosition = 100; };

		TreeNode objCategory = objProperties.AddCategory("Pages");
		objProperties.AddPage(objCategory, objStatus);
		objProperties.AddPage(objCategory, objTimer);
		objProperties.SelectedPage = objTimer;
		// The position draws at once, so it is set once the form is shown: under Mono a control
		// drawn before its form has a window stays hidden.
		objForm.Shown += delegate { objStatus.StatusPosition = 40; objTimer.Start(); };

		Application.Run(objForm);
	}
}

using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Controls and the shared settings file are used from one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Temporary folders for the tests, with HOME (and so the default ConfigFile's folder) inside.
/// </summary>
static class TestEnv
{
	static readonly string Root = Path.Combine(Path.GetTempPath(), "commonlib-tests-" + Guid.NewGuid().ToString("N"));

	static TestEnv()
	{
		Directory.CreateDirectory(Root);
		Environment.SetEnvironmentVariable("HOME", Root);
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
		DalleRex.CommonLib.ApplicationLog.Instance.Location = Path.Combine(Root, "log");
	}

	public static string NewFolder()
	{
		string strFolder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(strFolder);
		return strFolder;
	}

	/// <summary>Runs the message loop until the condition holds or the seconds have passed.</summary>
	public static bool Pump(Func<bool> condition, int iSeconds = 20)
	{
		DateTime dtUntil = DateTime.Now.AddSeconds(iSeconds);
		while (!condition() && DateTime.Now < dtUntil)
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
		return condition();
	}

	public static Form ShowForm(params Control[] arControls)
	{
		Form objForm = new Form();
		objForm.Controls.AddRange(arControls);
		objForm.Show();
		Application.DoEvents();
		return objForm;
	}
}

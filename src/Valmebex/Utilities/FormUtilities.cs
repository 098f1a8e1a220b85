using System;
using System.Reflection;
using System.Windows.Forms;

namespace Valmebex.Utilities
{
	public class FormUtilities
	{
		// Recursively traverse a control subtree and perform something on each control
		
		public delegate void RecurseControlsHandler(Control objControl, object objData);
		
		/// <summary>
		/// The handler runs on a parent before its children, going depth first.
		/// </summary>
		public static void RecurseContols(Control objControl, RecurseControlsHandler OnRecurseControlsHandler, object objData)
		{
			if (OnRecurseControlsHandler == null)
				throw (new Exception("No event handler specified"));

			OnRecurseControlsHandler(objControl, objData);

			// Each item is cast to Control; the Controls collection holds only controls.
			foreach(object objSubControl in objControl.Controls)
			{
				RecurseContols((Control)objSubControl, OnRecurseControlsHandler, objData);
			}
		}

		// Recursively assign an event to the entire control hierarchy

		public static void RecursiveEventAssign(Control objControl, string strEventName, System.Delegate objDelegate)
		{
			// Non-public events are matched as well, but a child type without the event is just
			// skipped.
			EventInfo objEventInfo = objControl.GetType().GetEvent(strEventName,
																	BindingFlags.NonPublic | 
																	BindingFlags.Public | 
																	BindingFlags.Instance);

			if (objEventInfo != null)
            {
                try
                {

				    objEventInfo.AddEventHandler(objControl, objDelegate);
                }
                catch { } // Some controls don't support certain events.
            }

			foreach(object objSubControl in objControl.Controls)
			{
				RecursiveEventAssign((Control)objSubControl, strEventName, objDelegate);
			}
		}

		// Recursively remove an event from the entire control hierarchy

		public static void RecursiveEventUnassign(Control objControl, string strEventName, System.Delegate objDelegate)
		{
			EventInfo objEventInfo = objControl.GetType().GetEvent(strEventName,
																	BindingFlags.NonPublic | 
																	BindingFlags.Public | 
																	BindingFlags.Instance);

			if (objEventInfo != null)
				objEventInfo.RemoveEventHandler(objControl, objDelegate);

			foreach(object objSubControl in objControl.Controls)
			{
				RecursiveEventUnassign((Control)objSubControl, strEventName, objDelegate);
			}
		}

		// Recursively assign a property to the entire control hierarchy

		public static void RecursivePropertyAssign(Control objControl, string strPropertyName, object objValue)
		{
			// Only public properties are found; a value of the wrong type makes SetValue throw.
			PropertyInfo objPropertyInfo = objControl.GetType().GetProperty(strPropertyName);

			if (objPropertyInfo != null)
				objPropertyInfo.SetValue(objControl, objValue, null);

			foreach(object objSubControl in objControl.Controls)
			{
				RecursivePropertyAssign((Control)objSubControl, strPropertyName, objValue);
			}
		}

		// Enable or disable all controls (and any children) in a container

		public static void EnableControlAndAllChildren(Control objControl, bool bEnabled)
		{
			FormUtilities.RecursivePropertyAssign(objControl, "Enabled", bEnabled);
		}

		// Save the most basic form attributes (for now) to the configuration INI file

		public static void SaveFormPosition(Form objForm, ConfigFile objConfigFile)
		{
			// The state is always saved, but the bounds only in the normal state, so maximised or
			// minimised bounds never overwrite the last normal ones.
			objConfigFile.SetString("WindowPosition", "State", objForm.WindowState.ToString());

			if (objForm.WindowState == FormWindowState.Normal)
			{
				objConfigFile.SetInteger("WindowPosition", "Left",	 objForm.Left);
				objConfigFile.SetInteger("WindowPosition", "Top",	 objForm.Top);
				objConfigFile.SetInteger("WindowPosition", "Width",	 objForm.Width);
				objConfigFile.SetInteger("WindowPosition", "Height", objForm.Height);
			}
		}

		// Restore the most basic form attributes (for now) from the configuration INI file

		public static void RestoreFormPosition(Form objForm, ConfigFile objConfigFile)
		{
			// Bounds are set before the state, so a restored maximised window goes back to the
			// saved normal bounds.
			objForm.Left	 = objConfigFile.GetInteger("WindowPosition", "Left",	objForm.Left);
			objForm.Top		 = objConfigFile.GetInteger("WindowPosition", "Top",	objForm.Top);
			objForm.Width	 = objConfigFile.GetInteger("WindowPosition", "Width",	objForm.Width);
			objForm.Height	 = objConfigFile.GetInteger("WindowPosition", "Height",	objForm.Height);

			string strWindowState = objConfigFile.GetString("WindowPosition", "State", objForm.WindowState.ToString()).ToUpper();

			// Only the first three letters are compared, case-insensitively; anything else becomes
			// Normal.
			if (strWindowState.StartsWith("MAX"))
				objForm.WindowState = FormWindowState.Maximized;
			else
				if (strWindowState.StartsWith("MIN"))
					objForm.WindowState = FormWindowState.Minimized;
				else
					objForm.WindowState = FormWindowState.Normal;
		}
	}
}

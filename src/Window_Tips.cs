/*
 * Gives Window_Tips the plain WindowBase open and close behaviour, plus static shortcuts that
 * open, fetch or close it through WindowManager by its WindowName, without destroying it on close.
 */
using UnityEngine;

namespace HOF
{
	public class Window_Tips : WindowBase
	{
		public override void Init(WindowName Name)
		{
			base.Init(Name);

		}

		public override void Open()
		{
			base.Open();
		}

		public static Window_Tips OpenWindow()
		{
			return WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
		}

		public static Window_Tips GetWindow()
		{
			return WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
		}

		public static void CloseWindow()
		{
			WindowManager.Instance.CloseWindow(WindowName.Window_Tips, false);
		}

	}
}

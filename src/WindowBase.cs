/*
 * Shared window base: Init records the window's name, Open activates the window and draws it above
 * its siblings, Close deactivates it, and IsOpen records which of the two happened last.
 */
using UnityEngine;
namespace HOF
{
	public class WindowBase : GameBase
	{
		public WindowName m_WindowName { get; private set; }
		public Depth m_Depth;

		public bool m_CloseDestroy;

		[HideInInspector]
		public bool IsOpen;
		public virtual void Init(WindowName Name)
		{
			m_WindowName = Name;
		}

		public virtual void Open()
		{
			if (!this.gameObject.activeInHierarchy)
			{
				this.gameObject.SetActive(true);
			}
			this.transform.SetAsLastSibling();
			IsOpen = true;
		}

		public virtual void Close()
		{
			if (gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
			}
			IsOpen = false;
		}

		/// <summary>
		/// Close-button path; it destroys or keeps the window according to m_CloseDestroy.
		/// </summary>
		public void Btn_CloseWindow()
		{
			SoundManager.Instance.PlayEffect(SoundName.button);
			WindowManager.Instance.CloseWindow(m_WindowName, m_CloseDestroy);
		}
	}
}

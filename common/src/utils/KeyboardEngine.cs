using System.Collections.Generic;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.utils
{
	/// <summary>
	/// Tells whether one key went down or up, wherever the focus is in the program; holding the key down
	/// (auto-repeat) raises KeyPressed once.
	/// </summary>
	public class KeyboardKeyObserver
	{
		public delegate void KeyPressedDelegate();
		public delegate void KeyReleasedDelegate();

		public event KeyPressedDelegate KeyPressed;
		public event KeyReleasedDelegate KeyReleased;

		private bool m_bDown;

		internal void OnKey(bool down)
		{
			if (down == m_bDown)
				return;
			m_bDown = down;
			if (down && KeyPressed != null)
				KeyPressed();
			else if (!down && KeyReleased != null)
				KeyReleased();
		}
	}

	/// <summary>
	/// Watches the key messages of the program's message loop (a message filter of the thread that first asks for
	/// it) and hands them to one observer per key.
	/// </summary>
	public class KeyboardEngine : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
		private static KeyboardEngine s_Instance;
		private Dictionary<Keys, KeyboardKeyObserver> m_Observers = new Dictionary<Keys, KeyboardKeyObserver>();

		public static KeyboardEngine GetInstance()
		{
			lock (typeof(KeyboardEngine))
			{
				if (s_Instance == null)
				{
					s_Instance = new KeyboardEngine();
					Application.AddMessageFilter(s_Instance);
				}
				return s_Instance;
			}
		}

		public KeyboardKeyObserver GetKeyObserver(Keys key)
		{
			lock (m_Observers)
			{
				KeyboardKeyObserver observer;
				if (!m_Observers.TryGetValue(key, out observer))
				{
					observer = new KeyboardKeyObserver();
					m_Observers[key] = observer;
				}
				return observer;
			}
		}

		public bool PreFilterMessage(ref Message m)
		{
			bool down = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN;
			if (down || m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP)
			{
				KeyboardKeyObserver observer;
				lock (m_Observers)
				{
					m_Observers.TryGetValue((Keys)(m.WParam.ToInt64() & (long)Keys.KeyCode), out observer);
				}
				if (observer != null)
					observer.OnKey(down);
			}
			return false;
		}
	}
}

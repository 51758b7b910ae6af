/*
 * Keeps one current dialog plus a stack of hidden ones. GetDialog makes a fresh, hidden copy of
 * the prefab for a type. ShowDialog uses the option to decide whether the dialog replaces the
 * current one, stacks over it or is dropped. OnDialogClosed brings back the most recently stacked
 * dialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MIRINO {
	public enum DialogShow {
		DONT_SHOW_IF_OTHERS_SHOWING, REPLACE_CURRENT, STACK, SHOW_PREVIOUS, OVER_CURRENT
	}

	public enum DialogType {
		YesNo,
		Ok,
		QuitGame,
		Settings,
		Pause,
		RateGame,
		Goal,
		Shop,
		ShopItemInfo,
		Gameover,
		Achievement,
	}
}

namespace MIRINO {
	public class DialogController : Singleton<DialogController> {
		public Dialog[] dialogs;
		public Transform dialogRoot;

		private Dialog m_current;
		private readonly System.Collections.Generic.Stack<Dialog> m_stacked = new System.Collections.Generic.Stack<Dialog>();

		/// <summary>
		/// A new hidden instance of the dialog prefab of that type, under the dialogs' canvas.
		/// </summary>
		public Dialog GetDialog(DialogType type) {
			foreach (Dialog prefab in dialogs) {
				if (prefab && prefab.dialogType == type) {
					Dialog dialog = Instantiate(prefab, dialogRoot);
					dialog.gameObject.SetActive(false);
					return dialog;
				}
			}
			return null;
		}

		public void ShowDialog(DialogType type, DialogShow option) {
			ShowDialog(GetDialog(type), option);
		}

		public void ShowDialog(Dialog dialog, DialogShow option) {
			if (!dialog) {
				return;
			}
			if (m_current) {
				// The passed dialog is destroyed, not just hidden.
				if (option == DialogShow.DONT_SHOW_IF_OTHERS_SHOWING) {
					Destroy(dialog.gameObject);
					return;
				}
				// Only STACK hides and remembers the old dialog; the other options just make the
				// new one current.
				if (option == DialogShow.STACK) {
					m_current.gameObject.SetActive(false);
					m_stacked.Push(m_current);
				}
			}
			m_current = dialog;
			dialog.Show();
		}

		/// <summary>
		/// Called by Dialog.Close; a dialog stacked under the closed one is shown again.
		/// </summary>
		public void OnDialogClosed(Dialog dialog) {
			if (dialog != m_current) {
				return;
			}
			m_current = null;
			// Popping skips entries that Unity reports as destroyed, so the first live stacked
			// dialog is the one shown again.
			while (m_stacked.Count > 0 && !m_current) {
				m_current = m_stacked.Pop();
			}
			if (m_current) {
				m_current.Show();
			}
		}
	}
}

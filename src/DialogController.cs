using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MIRINO {
	/// <summary>
	/// Modes that decide how a new dialog relates to any dialog already open; the shop opens its
	/// info dialog with STACK.
	/// </summary>
	public enum DialogShow {
		DONT_SHOW_IF_OTHERS_SHOWING, REPLACE_CURRENT, STACK, SHOW_PREVIOUS, OVER_CURRENT
	}

	/// <summary>
	/// Keys used with DialogController.GetDialog, as the shop does with ShopItemInfo.
	/// </summary>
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

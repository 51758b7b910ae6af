using TMPro;
using UnityEngine;

namespace MIRINO
{
    /// <summary>
    /// Base of every dialog; DialogController makes a hidden instance and shows it.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        public DialogType dialogType;
        public TextMeshProUGUI title;

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            Singleton<DialogController>.Ins.OnDialogClosed(this);
            Destroy(gameObject);
        }
    }
}

/*
 * Plays its assigned sound through AudioController on its own AudioSource each time the effect is
 * enabled.
 */
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    public class Vfx : MonoBehaviour
    {
        public AudioSource aus;
        public AudioClip sound;

        void OnEnable()
        {
            Singleton<AudioController>.Ins.PlaySound(sound, aus);
        }
    }
}

/*
 * Forwards attack and power-up commands to the player set by Init, which must run first;
 * GameManager.UpdatePlayer calls it for each new player.
 */
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    public class GamePadManager : Singleton<GamePadManager>
    {
        private Player m_player;

        public override void Awake()
        {
            MakeSingleton(false);
        }

        public void Init(Player _player)
        {
            m_player = _player;
        }

        public void Attack()
        {
            m_player.CanMoveDown = true;
        }

        public void PowerUp()
        {
            m_player.IsPowerUp = true;
        }
    }
}

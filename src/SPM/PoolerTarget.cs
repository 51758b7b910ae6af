/*
 * Categories of pooled objects: none, player, AI, effects, collectables, other.
 */
using UnityEngine;
using MIRINO;
using MIRINO.AngryCubeSticks;

namespace MIRINO.SPM {
	public enum PoolerTarget { NONE, PLAYER, AI, AISPAWN, VFX, COLLECTABLE, OTHER }
}

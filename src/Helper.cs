/*
 * Static helpers for picking a random enum value, flipping a sprite toward a direction,
 * reparenting a child and clearing children. Both flip methods go through Face, which sets only
 * the sign of the x scale and keeps its size.
 */
using UnityEngine;

namespace MIRINO
{
    public static class Helper
    {
        public static T GetRandomEnum<T>()
        {
            System.Array values = System.Enum.GetValues(typeof(T));
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length
            // - 1 can come up.
            return (T)values.GetValue(Random.Range(0, values.Length));
        }

        /// <summary>
        /// Turns a sprite drawn facing left toward dir by the sign of its x scale.
        /// </summary>
        public static void FaceLeftFlip(Vector3 dir, Transform t)
        {
            // For example, dir.x = -3 with a scale x of -2 gives 2, the sprite as drawn, while
            // dir.x = 3 gives -2, mirrored.
            Face(dir.x, dir.x < 0, t);
        }

        public static void FaceRightFlip(Vector3 dir, Transform t)
        {
            Face(dir.x, dir.x > 0, t);
        }

        static void Face(float x, bool asDrawn, Transform t)
        {
            // A zero x leaves the facing as it was.
            if (x != 0)
            {
                Vector3 scale = t.localScale;
                scale.x = System.Math.Abs(scale.x) * (asDrawn ? 1 : -1);
                t.localScale = scale;
            }
        }

        public static void AssignToRoot(Transform root, Transform child)
        {
            child.SetParent(root);
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;
        }

        public static void ClearChilds(Transform root)
        {
            if (root)
            {
                // The loop walks from the last child down, so each index still points at a child
                // not yet handled.
                for (int i = root.childCount - 1; i >= 0; i--)
                {
                    Object.Destroy(root.GetChild(i).gameObject);
                }
            }
        }
    }
}

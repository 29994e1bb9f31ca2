/*
 * Static helpers. One writes a vector into the "_QOffset" shader property of every material on
 * each enabled renderer. The other switches a rigidbody between fully frozen and unconstrained.
 */
using UnityEngine;
using UI;

public class GameUtil
{
    public static void SetCurVect(MeshRenderer[] renderers, Vector3 vect)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            SetCurVect(renderers[i], vect);
        }
    }

    private static void SetCurVect(MeshRenderer renderer, Vector3 vect)
    {
        // Null or disabled renderers are skipped without error.
        if (renderer != null)
        {
            if (renderer.enabled)
            {
                // Unity's materials property returns per-renderer material instances, so the
                // offset changes only this renderer.
                var materials = renderer.materials;
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].SetVector("_QOffset", vect);
                }
            }
        }
    }

    public static void EnablePhysic(Rigidbody rb, bool enable)
    {
        if (rb != null)
        {
            if (enable)
            {
                rb.constraints = RigidbodyConstraints.None;
            }
            else
            {
                // With every position and rotation axis frozen, the body stays in place under
                // forces; enabling clears all constraints.
                rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY
                    | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX
                    | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
        }
    }
}

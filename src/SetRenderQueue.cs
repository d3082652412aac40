/*
 * Copies queue values by index onto this renderer's materials on Awake; surplus entries on either
 * side are ignored.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[] { 3000 };

    protected void Awake()
    {
        // materials returns per-object instances, leaving shared assets unchanged.
        var gameMaterials = renderer.materials;
        for (var i = 0; i < gameMaterials.Length && i < m_queues.Length; i++)
        {
            gameMaterials[i].renderQueue = m_queues[i];
        }
    }
}

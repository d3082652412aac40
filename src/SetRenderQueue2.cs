/*
 * On Start, the first shared material gets queue, then each shared material is set by index from
 * queues. Changing shared materials affects every renderer using them.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Effects/SetRenderQueue2")]
/*
Designed to set the render queue. 
*/
public class SetRenderQueue2 : MonoBehaviour
{
    public int[] queues;
    public int queue = 1;
    private uint[] emask = new uint[32];
    private uint[] omask = new uint[32];

    protected void Start()
    {
        for (int i = 0; i < 32; i++)
        {
            this.emask[i] = 0xAAAAAAAAu;
            this.omask[i] = 0x55555555u;
        }

        // If the renderer, its first material or queues is missing, only the mask arrays get
        // filled.
        if (this.renderer == null || this.renderer.sharedMaterial == null || this.queues == null)
            return;

        this.renderer.sharedMaterial.renderQueue = this.queue;

        // Runs after the single assignment, so queues[0] overrides queue for material 0.
        for (int index = 0; index < this.queues.Length && index < this.renderer.sharedMaterials.Length; ++index)
            this.renderer.sharedMaterials[index].renderQueue = this.queues[index];
    }
}

using UnityEngine;

// Puts the materials of an object drawn outside NGUI (a Spine character) at a render queue, so that it shows between
// the NGUI panels around it.
public class SetRenderQueue : MonoBehaviour
{
	public int m_RenderQueue = 3000;

	private void Start()
	{
		SetQueue();
	}

	// Gives every material under this object the render queue m_RenderQueue.
	public void SetQueue()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			if (r.sharedMaterial != null)
				r.sharedMaterial.renderQueue = m_RenderQueue;
	}

	// Finds each material's shader again by its name (the shaders of a bundle built for a phone are not the player's),
	// then sets the render queue.
	public void SetChangeShader()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			Material material = r.sharedMaterial;
			if (material != null && material.shader != null)
				material.shader = Shader.Find(material.shader.name);
		}
		SetQueue();
	}
}

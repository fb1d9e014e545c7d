/*
 * Moves and rescales this GameObject to suit the loading image chosen by index.
 */
using UnityEngine;

public class LoadingTextureManager : MonoBehaviour {

	/// <summary>
	/// Despite the names, these vectors are assigned to localPosition, so they set only the
	/// vertical offset.
	/// </summary>
	private readonly Vector3 SmallTextureObjectSize = new Vector3(0, 477, 0);
	private readonly Vector3 BigTextureObjectSize   = new Vector3(0, 377, 0);

	private readonly Vector3 SmallTextureScale = new Vector3(1, 1, 1);
	private readonly Vector3 BigTextureScale   = new Vector3(1, 0.865f, 1);

	public void ChangeTextureSizeAndScale(int imageIndex)
	{
		// Indexes 1 and 2 use the small layout and 3 through 7 the big one; any other index leaves
		// the transform as it was. For example, imageIndex 4 sets localPosition (0, 377, 0) and
		// localScale (1, 0.865, 1).
		switch(imageIndex)
		{
		case 1:
			this.gameObject.transform.localPosition = SmallTextureObjectSize;
			this.gameObject.transform.localScale = SmallTextureScale;
			break;
		case 2:
			this.gameObject.transform.localPosition = SmallTextureObjectSize;
			this.gameObject.transform.localScale = SmallTextureScale;
			break;
		case 3:
			this.gameObject.transform.localPosition = BigTextureObjectSize;
			this.gameObject.transform.localScale = BigTextureScale;
			break;
		case 4:
			this.gameObject.transform.localPosition = BigTextureObjectSize;
			this.gameObject.transform.localScale = BigTextureScale;
			break;
		case 5:
			this.gameObject.transform.localPosition = BigTextureObjectSize;
			this.gameObject.transform.localScale = BigTextureScale;
			break;
		case 6:
			this.gameObject.transform.localPosition = BigTextureObjectSize;
			this.gameObject.transform.localScale = BigTextureScale;
			break;
		case 7:
			this.gameObject.transform.localPosition = BigTextureObjectSize;
			this.gameObject.transform.localScale = BigTextureScale;
			break;
		default:
			break;
		}
	}
}

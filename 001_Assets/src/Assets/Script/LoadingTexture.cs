/*
 * Sets this object's local position and scale from the name of its UITexture's main texture,
 * choosing between two layouts. loadpage01 and loadpage02 get y 477 at full scale, loadpage03 to
 * loadpage07 get y 377 with a shorter y scale. Start runs the switch once through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingTexture : MonoBehaviour
{
    private UITexture uiTexture;

    /// <summary>
    /// Despite the name, this is a local position, not a size.
    /// </summary>
    private Vector3 smallTextureObjectSize = new Vector3(0,477,0);   
    private Vector3 bigTextureObjectSize = new Vector3(0,377,0);
    
    private Vector3 smallTextureScale = new Vector3(1,1,1);
    /// <summary>
    /// A y scale of 0.865 shrinks the lower layout vertically; x and z stay at 1.
    /// </summary>
    private Vector3 bigTextureScale = new Vector3(1, 0.865f, 1);

    void Start()
    {
        // ChangeTexture reads this component's mainTexture, so both must already be set when Start
        // runs.
        uiTexture = this.gameObject.GetComponent<UITexture>();

        StartCoroutine(ChangeTexture());
    }

    /// <summary>
    ///     텍스처이름에 맞춰서 텍스처에 어울리게 오브젝트 위치, 크기를 변경해줌
    /// </summary>
    private IEnumerator ChangeTexture()
    {
        // Names must match exactly; any other name leaves the transform as it was.
        switch (uiTexture.mainTexture.name)
        {
            case "loadpage01":
                this.gameObject.transform.localPosition = smallTextureObjectSize;
                this.gameObject.transform.localScale = smallTextureScale;
                break;
            case "loadpage02":
                this.gameObject.transform.localPosition = smallTextureObjectSize;
                this.gameObject.transform.localScale = smallTextureScale;
                break;
            case "loadpage03":
                this.gameObject.transform.localPosition = bigTextureObjectSize;
                this.gameObject.transform.localScale = bigTextureScale;
                break;
            case "loadpage04":
                this.gameObject.transform.localPosition = bigTextureObjectSize;
                this.gameObject.transform.localScale = bigTextureScale;
                break;
            case "loadpage05":
                this.gameObject.transform.localPosition = bigTextureObjectSize;
                this.gameObject.transform.localScale = bigTextureScale;
                break;
            case "loadpage06":
                this.gameObject.transform.localPosition = bigTextureObjectSize;
                this.gameObject.transform.localScale = bigTextureScale;
                break;
            case "loadpage07":
                this.gameObject.transform.localPosition = bigTextureObjectSize;
                this.gameObject.transform.localScale = bigTextureScale;
                break;
        }

        // The switch has already run before this yield, so the coroutine just ends on the next
        // frame.
        yield return null;
    }
}

/*
 * Plays a SkeletonAnimation through click-driven steps, then destroys its GameObject. Update
 * counts left-mouse clicks up to 3 and turns looping off. LateUpdate reacts to a changed count by
 * switching the animation and starting a waiting coroutine. Each coroutine can advance the count
 * itself once AnimationName is null. After LateUpdate records step 3, the next Update sets
 * EndOfHeartAnimation and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class GetChaHeartAnimController : MonoBehaviour
{
    private int ClickedNum;
    private int NowAnimIndex;

    private SkeletonAnimation Anim;

    private Coroutine ClickingWaitCoroutine = null;

    /// <summary>
    /// Public, so setting it to true from elsewhere also destroys the object on the next Update.
    /// </summary>
    public bool EndOfHeartAnimation = false;
    
    void Start()
    {
        this.Anim = this.GetComponent<SkeletonAnimation>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            this.Anim.loop = false;
            // Clicks past the third are ignored.
            if (this.ClickedNum < 3)
            {
                this.ClickedNum++;
            }
        }

        // NowAnimIndex reaches 3 only after LateUpdate handles count 3, so destruction comes one
        // frame after the third step.
        if (this.NowAnimIndex == 3)
        {
            this.EndOfHeartAnimation = true;
        }

        if (this.EndOfHeartAnimation)
        {
            Destroy(this.gameObject);
        }
    }
    
    void LateUpdate()
    {
        // Only acts on a change. If the count moved by two since the last LateUpdate, only the
        // case for the current count runs.
        if (this.ClickedNum != this.NowAnimIndex)
        {
            switch(ClickedNum)
            {
                case 1:
                    {
                        Anim.AnimationName = "spin";
                        this.ClickingWaitCoroutine = StartCoroutine(WaitClicking1());
                        break;
                    }
                case 2:
                    {
                        Anim.AnimationName = "taran";
                        // Stops the step-1 waiter so it cannot also raise the count.
                        if (this.ClickingWaitCoroutine != null)
                            StopCoroutine(this.ClickingWaitCoroutine);
                        this.ClickingWaitCoroutine = StartCoroutine(WaitClicking2());
                        break;
                    }
                case 3:
                    {
                        // Step 3 changes no animation; it only stops the waiter before
                        // destruction.
                        if (this.ClickingWaitCoroutine != null)
                            StopCoroutine(this.ClickingWaitCoroutine);
                        break;
                    }
            }
            this.NowAnimIndex = this.ClickedNum;
        }
    }

    /// <summary>
    /// Polls at each frame end while the count stays 1, and raises it to 2 when AnimationName is
    /// null. It ends quietly if a click already moved the count.
    /// </summary>
    IEnumerator WaitClicking1()
    {
        if (this.ClickedNum == 1)
        {
            while (this.ClickedNum == 1)
            {
                if (this.Anim.AnimationName == null)
                {
                    this.ClickedNum++;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Same as WaitClicking1 for step 2, raising the count to 3.
    /// </summary>
    IEnumerator WaitClicking2()
    {
        if (this.ClickedNum == 2)
        {
            while (this.ClickedNum == 2)
            {
                if (this.Anim.AnimationName == null)
                {
                    this.ClickedNum++;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
    }
}

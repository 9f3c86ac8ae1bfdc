/*
 * Plays a tap sound, then asks ADSManager.instance for a rewarded ad that runs onGifts when it
 * finishes.
 */
using UnityEngine;
using UnityEngine.Events;

public class RevardedVideo : MonoBehaviour
{
    public UnityEvent onGifts;
    public void ClickRevardVideo()
    {

        Core.sound.AudioTap();
        ADSManager.instance.ClickRevardVideo(onGifts);
    }
}

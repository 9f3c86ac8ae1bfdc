using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The progress of a timed use (opening a container), shown over the object being used.
/// </summary>
public class UsingHUD : MonoBehaviour
{
    public Image bar;

    private Transform target;
    private float time;
    private float timeWait;

    public void SetUsing(Transform target, float seconds)
    {
        this.target = target;
        timeWait = seconds;
        time = 0;
        bar.fillAmount = 0;
        gameObject.SetActive(true);
    }

    public void StopUsing()
    {
        target = null;
        gameObject.SetActive(false);
    }

    public void Update()
    {
        time += Time.deltaTime;
        bar.fillAmount = timeWait > 0 ? Mathf.Clamp01(time / timeWait) : 1;
        if (target != null)
            transform.position = Camera.main.WorldToScreenPoint(target.position + Vector3.up * 2);
    }
}

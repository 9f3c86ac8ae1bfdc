// Stand-in for Unity Analytics' AnalyticsTracker: TriggerEvent logs the event it would send.
namespace UnityEngine.Analytics
{
    public class AnalyticsTracker : MonoBehaviour
    {
        public string eventName;

        public void TriggerEvent()
        {
            Debug.Log("Analytics: " + (eventName ?? name));
        }
    }
}

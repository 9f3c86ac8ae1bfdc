/*
 * Coroutine that resets a renderer's color and scale after a short wait.
 */
using UnityEngine;
using System.Collections; 
public class Hit : MonoBehaviour {

       public static IEnumerator getHitShow(MeshRenderer render,float time = 1.5f)
       {
        // time only chooses whether to wait; the wait itself is fixed at 0.02 s.
        if (time >= 0)
        {
            yield return new WaitForSeconds(0.02f);
        }
        
            
        render.material.color = Color.white;
        render.transform.localScale = new Vector3(1,1,1);
    }
}

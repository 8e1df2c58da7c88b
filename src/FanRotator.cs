/*
 * Spins its object about the world Y axis by 10 degrees every frame. An endless coroutine started
 * in Start does the turning, and y keeps growing without wrapping.
 */
using UnityEngine;
using System.Collections;

public class FanRotator : MonoBehaviour {

    private int y;
 

    private void Start()
    {
        StartCoroutine(rotateFan());
    }
	
    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator rotateFan()
    {
        while(true)
        {
            y += 10;
            transform.rotation = Quaternion.Euler(0F, y, 0F);

            yield return null;
        }
    }
}

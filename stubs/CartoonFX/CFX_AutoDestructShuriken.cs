// Stands in for Cartoon FX's CFX_AutoDestructShuriken: once started, it watches its object's
// particle system and destroys the object when the system is no longer alive.
using System.Collections;
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    // Seconds between two looks at the particle system.
    private const float checkInterval = 0.5f;

    private bool watching;

    // Starts watching the particle system (the name is spelt as the scripts call it).
    public void ParicleStart()
    {
        if (watching)
        {
            return;
        }
        watching = true;
        StartCoroutine(CheckIfAlive());
    }

    private IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(checkInterval);
            ParticleSystem system = particleSystem;
            if (system == null || !system.IsAlive(true))
            {
                Destroy(gameObject);
                yield break;
            }
        }
    }
}

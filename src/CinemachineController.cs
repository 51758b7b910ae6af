/*
 * Shakes the camera: ShakeTrigger saves the main camera's position and starts a coroutine. The
 * coroutine offsets the camera by a random amount each frame for shakeTime seconds, then restores
 * the saved position. With no main camera, nothing happens.
 */
using System.Collections;
using MIRINO;
using UnityEngine;

/// <summary>
/// Shakes the main camera for a moment, then puts it back.
/// </summary>
public class CinemachineController : Singleton<CinemachineController>
{
    public float shakeTime = 0.2f;
    public float shakeAmount = 0.1f;

    private Coroutine m_shakeCo;
    private Vector3 m_origin;

    public void ShakeTrigger()
    {
        Camera cam = Camera.main;
        if (!cam)
        {
            return;
        }
        // A shake already running is stopped and its saved origin kept. A retrigger therefore
        // still returns the camera to where it was before the first shake, not to a shaken spot.
        if (m_shakeCo != null)
        {
            StopCoroutine(m_shakeCo);
        }
        else
        {
            m_origin = cam.transform.position;
        }
        m_shakeCo = StartCoroutine(Shake(cam.transform));
    }

    IEnumerator Shake(Transform cam)
    {
        for (float t = 0; t < shakeTime; t += Time.deltaTime)
        {
            // Each axis moves by up to shakeAmount either way, which is 0.1 by default.
            cam.position = m_origin + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
            yield return null;
        }
        cam.position = m_origin;
        m_shakeCo = null;
    }
}

/*
 * Plays the attached audio and shows the renderer ShowDelay seconds after start, then hides it
 * DisappearDelay seconds later.
 */
using UnityScript.Lang;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ShowWithTimer : MonoBehaviour
{
    public float ShowDelay;
    public float DisappearDelay;
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so each yield suspends only this routine,
    /// not the frame.
    /// </summary>
    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(ShowDelay);
        Debug.Log("showit");
        GetComponent<AudioSource>().Play();
        GetComponent<Renderer>().enabled = true;
        yield return new WaitForSeconds(DisappearDelay);
        GetComponent<Renderer>().enabled = false;
    }
    public virtual void Update() {}
}

/*
 * Reveals the assigned next button three seconds after this component starts.
 */
using UnityEngine;
using System.Collections;

public class EnableNextButton : MonoBehaviour {

    public GameObject nextButton;

    IEnumerator Start () {
        yield return new WaitForSeconds(3f);
        nextButton.SetActive(true);
    }

}

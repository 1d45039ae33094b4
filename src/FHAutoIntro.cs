/*
 * When the scene opens without a SceneManager object, loads the Intro scene unless autoIntro is
 * turned off.
 */
using UnityEngine;
public class FHAutoIntro : MonoBehaviour
{
    public bool autoIntro = true;

    void Awake()
    {
        if (GameObject.Find("SceneManager") == null)
        { 
            Debug.Log("FHAutoIntro = " +autoIntro);
            if (autoIntro)
            {
                SingletonMono<FHSceneManager>.instance.LoadScene("Intro");
            }
        }
    }
}

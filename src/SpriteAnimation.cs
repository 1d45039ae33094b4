/*
 * Cycles an Image through the sprites array and wraps back to the first sprite after the last. It
 * moves to the next frame each time animationSpeed seconds have passed since the last change,
 * measured from Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SpriteAnimation : MonoBehaviour {

    public float animationSpeed;
    public Sprite[] sprites;


    Image m_Image;
    [SerializeField]
    int m_CurrentImage = 0;
    float m_CurrentTime;


    void Awake () {
        m_Image = GetComponent<Image>();
    }
    
    void Start() {
        m_CurrentTime = Time.time;
    }

	void Update () {
	    if (Time.time - m_CurrentTime >= animationSpeed) {
            m_Image.sprite = NextSprite();
            m_CurrentTime = Time.time;
        }
	}

    Sprite NextSprite() {
        // The index is advanced before it is read, so with the default index of 0, the first frame
        // shown is sprites[1].
        m_CurrentImage++;
        if (m_CurrentImage >= sprites.Length) {
            m_CurrentImage = 0;
        }
        return sprites[m_CurrentImage];
    }

}

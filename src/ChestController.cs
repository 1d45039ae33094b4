/*
 * Drives one chest instance. ShowChest and OpenChest set the card-count label, fire an animator
 * trigger and store a callback, and AfterOpenChest runs that callback and restarts the particle
 * effect.
 */
using System;
using UnityEngine;

public class ChestController : MonoBehaviour
{
    public Animator chestAnim;
    public UILabel cardCountLabel;
    public GameObject cardObject;
    public ParticleSystem effect;
    public Action finishOpenChest;
    public void AfterOpenChest()
    {
        if (finishOpenChest != null)
        {
            finishOpenChest();
        }
        Debug.LogWarning("after opem chest : ");
        if (effect != null)
        {
            // Stopping before playing restarts the effect from the start even if it is still
            // running.
            effect.Stop();
            effect.Play();
            if (!effect.isPlaying)
            {
                Debug.LogWarning("play effect");
            }
        }
    }

    public void ShowChest(int gunCardCount, Action afterShow)
    {
        cardCountLabel.text = gunCardCount.ToString();
        if (gunCardCount == 0)
        {
            // An empty chest hides the card object.
            cardObject.SetActive(false);
        }
        chestAnim.SetTrigger("Show");
        finishOpenChest = afterShow;
    }

    public void OpenChest(int gunCardCount, Action afterOpen)
    {
        cardCountLabel.text = gunCardCount.ToString();
        chestAnim.SetTrigger("Open");
        finishOpenChest = afterOpen;
    }
}

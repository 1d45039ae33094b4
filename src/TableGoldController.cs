/*
 * Animates the table gold label. DescreaseGold shows the explosion, counts the shown amount down
 * to 0 over one second, then plays a scale tween and hides the object when the tween ends.
 */
using UnityEngine;
using DG.Tweening;

public class TableGoldController : MonoBehaviour
{
    public GameObject goldExplosion;

    public UILabel goldLabel;
    private int currentGold;

    public TweenScale tweenScale;

    void SetTableValue(long gold) {
        goldLabel.text = "+" + gold.ToString("0");
    }

    public void DescreaseGold() {

        goldExplosion.SetActive(true);
        currentGold = int.Parse(goldLabel.text);
        Tweener countDown = DOTween.To(() => currentGold, x => SetTableValue(x), 0, 1);
        countDown.OnComplete(() =>
        {
            tweenScale.enabled = true;
            tweenScale.SetOnFinished(new EventDelegate.Callback(() => {
                gameObject.SetActive(false);
            })); 
        });
    }
}

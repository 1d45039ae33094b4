/*
 * Shows the player's gold and ruby, counting each label toward the profile's value over about one
 * second whenever that value changes.
 */
using UnityEngine;

public class UserPropertyController : MonoBehaviour
{
    public UILabel uiGold;
    public UILabel uiRuby;

    /// <summary>
    /// The values last committed to the labels. They start at zero, so Start shows 0 until Update
    /// catches up.
    /// </summary>
    private long gold;
    private long ruby;
    private float time;

    public void OnRubyClick()
    {
    }

    public void OnGoldClick()
    {
    }

    public void OnHeartClick()
    {
    }

    void Start()
    {
        time = 0;
        uiGold.text = gold.ToString();
        uiRuby.text = ruby.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (gold == SingletonMono<FHPlayerProfile>.instance.gold && ruby == SingletonMono<FHPlayerProfile>.instance.ruby)
        {
            // Resetting the timer lets the next change animate from its start.
            time = 0;
            return;
        }
        time += Time.deltaTime;
        long g = gold;
        long r = ruby;
        // After one second the profile values are committed. Before that, each label shows a value
        // interpolated by elapsed time: gold going from 100 to 300 shows 150 at 0.25 seconds.
        if (time > 1)
        {
            g = gold = SingletonMono<FHPlayerProfile>.instance.gold;
            r = ruby = SingletonMono<FHPlayerProfile>.instance.ruby;
        }
        else
        {
            if (gold != SingletonMono<FHPlayerProfile>.instance.gold)
            {
                g = (long)Mathf.Lerp(gold, SingletonMono<FHPlayerProfile>.instance.gold, time);
            }
            if (ruby != SingletonMono<FHPlayerProfile>.instance.ruby)
            {
                r = (long)Mathf.Lerp(ruby, SingletonMono<FHPlayerProfile>.instance.ruby, time);
            }
        }
        uiGold.text = g.ToString();
        uiRuby.text = r.ToString();
    }
}

/*
 * Shows a status line with a countdown that ticks once per second. Setup shows string 1006 and the
 * timeout, stops any running countdown and starts a new one. Each CountDown pass waits one second,
 * lowers the timeout by one and starts the next pass while the timeout was above zero.
 */
using System.Collections;
using UnityEngine;

public class UIShopStatus : MonoBehaviour
{

    public UILabel message;
    public UILabel countdown;
    float timeout;
  
	// Use this for initialization
	public void Setup (float _timeout) {
        this.timeout = _timeout;
        message.text = FHLocalization.instance.GetString(1006);
        countdown.text = this.timeout.ToString();
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    
    public void Reset()
    {
        message.text = string.Empty;
        countdown.text = string.Empty;
    }

    private IEnumerator CountDown()
    {
        yield return new WaitForSeconds(1f);

        // Starting from 3, the label shows 2, 1, 0 and then stops; a start of 2.5 shows 1.5, 0.5
        // and -0.5.
        if (this.timeout>0f)
        {
            this.timeout--;
            this.countdown.text = this.timeout.ToString();
            StartCoroutine(CountDown());
        }
    }
}

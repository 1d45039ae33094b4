/*
 * Shows the profile's trophy count and rewrites the label only when the count differs from the
 * last value shown.
 */
using UnityEngine;

public class UserTrophyController : MonoBehaviour
{

	public UILabel trophyLabel;
	private int trophy;

	void Start ()
	{
		trophyLabel.text = SingletonMono<FHPlayerProfile>.instance.trophy.ToString();
	}

	void Update ()
	{
		if (trophy != SingletonMono<FHPlayerProfile>.instance.trophy)
		{
			trophy = SingletonMono<FHPlayerProfile>.instance.trophy;
			trophyLabel.text = trophy.ToString();
		}
	}
}

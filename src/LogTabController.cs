/*
 * A log tab tied to one BFLogType. The handler given to Setup must be a UILogHandler, which
 * receives this tab's clicks.
 */
using UnityEngine;

public class LogTabController : UITabController
{
	[SerializeField]
	private BFLogType logtype;

	private UILogHandler logController;

	public override void Setup (UIBaseDialogHandler controller)
	{
		logController = (UILogHandler)controller;
	}

	public override void OnTabClick()
	{
		logController.OnTabSelected (logtype);

	}

	public void SetEnable(BFLogType activeType)
	{
		SetState (logtype == activeType);
	}
}

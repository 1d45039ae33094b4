/*
 * Log viewer dialog. Opening it hands every tab this handler, selects the Exception log and shows
 * the build version. Choosing a type fills the message label from Log.Instance, white for Normal
 * and red for any other type, then updates every tab's state.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILogHandler : UIBaseDialogHandler
{
	public UILabel messageLog;
	public UILabel versionLabel;

	public List<LogTabController> tabs;

	public override void OnBeginShow (object parameter)
	{
		// Tabs are set up before OnTabSelected so each one already holds this handler when it is
		// refreshed.
		foreach (LogTabController tab in tabs) {
			tab.Setup(this);
		}

		OnTabSelected (BFLogType.Exception);
		versionLabel.text = string.Format("Build version : {0}", SingletonMono<FHSystem>.instance.BuildVersion);
	}

	public void OnClick()
	{
		GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiLogHandler);
	}

	public void OnClearPrefClick ()
	{
		// Sends a fixed test entry of type Error through RequestSendLog and only writes a warning
		// saying whether it succeeded.
		LogData log = new LogData("test send error", BFLogType.Error);
		FHHttpClient.UtilityRequest.RequestSendLog(log, delegate(bool status) {
			if (status)
				Debug.LogWarning("send error succes");
			else 
				Debug.LogWarning("send error fail");
		});
	}

	public void OnTabSelected(BFLogType logType)
	{
		messageLog.color = logType == BFLogType.Normal ? Color.white : Color.red;
		messageLog.text = Log.Instance.ShowLog (logType);
		foreach (LogTabController tab in tabs) {
			tab.SetEnable(logType);
		}
	}
}

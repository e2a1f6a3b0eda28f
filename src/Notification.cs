/*
 * Pairs a NotificationType with an optional payload; the one-argument constructor leaves userInfo
 * null.
 */
using UnityEngine;

public class Notification 
{
	public NotificationType type;
	public object userInfo;

	public Notification(NotificationType type)
	{
		this.type = type; 
	}

	public Notification (NotificationType type, object userInfo)
	{
		this.type = type;
		this.userInfo = userInfo;
	}
}

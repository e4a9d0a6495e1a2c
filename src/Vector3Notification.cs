/*
 * A Notification with one Vector3; the Vector3 type comes from UnityEngine.
 */
using UnityEngine;

public class Vector3Notification : Notification
{
	public Vector3 varVector3;

	public Vector3Notification (NotificationType type, Vector3 varVector3) : base (type)
	{
		this.varVector3 = varVector3;
	}
}

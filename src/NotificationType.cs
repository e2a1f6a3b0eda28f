using UnityEngine;

/// <summary>
/// No notification kind is named anywhere yet, so the enum has no members.
/// </summary>
public enum NotificationType
{
}

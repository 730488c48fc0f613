using UnityEngine;

public static class FBPublish
{
	public static void InviteFriends() { throw new System.NotImplementedException("issue 7"); }
	public static void Screenshot() { throw new System.NotImplementedException("issue 7"); }
}

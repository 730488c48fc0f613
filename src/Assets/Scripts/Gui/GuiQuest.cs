/*
 * Holds one quest's display data: player quest, icon, text and flags.
 */
using UnityEngine;

public class GuiQuest
{
	public PlayerQuest playerQuest;
	public Texture2D icon;
	public string title;
	public string text;
	public bool canBeCompleted;
	public bool isEmpty;
}

/*
 * Serializable data for one dialog choice: an id, its display text and an icon.
 */
using UnityEngine;

[System.Serializable]
public class GuiDialogSelection {
    public string id;
    public string text;
    public Texture2D icon;
}

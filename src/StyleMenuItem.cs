/*
 * Plain data for one style row: its textures and descriptions for the locked and unlocked states,
 * and its lock flag.
 */
using UnityEngine;

public class StyleMenuItem {
	public enum ItemType
	{
		Body,
		Trail
	}
	public ItemType StyleItemType { get; set; }
	public Texture Texture { get; set; }
	public Texture LockedTexture { get; set; }
	public string TitleText{get;set;}
	public string LockedDescription{get;set;}
	public string UnLockedDescription{get;set;}
	public bool Locked { get; set; }	
}

/*
 * Asset type that stores an array of strings as serialized content.
 */
using UnityEngine;

public class StringHolder : ScriptableObject {
	public string[] content;
}

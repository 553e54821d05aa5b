using UnityEngine;

/// <summary>
/// A song's image asset, as the result screen is handed it.
/// </summary>
public class ImageSongAsset : ScriptableObject {
}

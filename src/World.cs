/*
 * Loads per-song image data, other song data and preview audio clips from two asset bundles whose
 * file paths come from AndroidHelper. Each bundle is opened lazily by its property on first access
 * and reopened whenever its mainAsset is null.
 */
using UnityEngine;


public class World : IWorld{

	private AssetBundle _imageAsset;
	private AssetBundle _otherAsset;
	
	private string imageAssetPath;
	private string otherAssetPath;

	public World (string wid)
	{
		imageAssetPath = AndroidHelper.imageAssetBundlePath;
		otherAssetPath = AndroidHelper.otherAssetBundlePath;
	}


	private AssetBundle imageAsset
	{
		get
		{
			// A bundle whose mainAsset is null is released with Unload(false), which keeps any
			// objects already loaded from it, and then cleared so the next check reopens it from
			// the file.
			if(_imageAsset != null && _imageAsset.mainAsset == null)
			{
				_imageAsset.Unload (false);
				_imageAsset = null;
			}
			Debug.Log ("Loading image asset at path " + imageAssetPath);
			if(_imageAsset == null)
			{
				_imageAsset = AssetBundle.CreateFromFile (imageAssetPath);
			}
			return _imageAsset;
		}
	}

	private AssetBundle otherAsset
	{
		get
		{
			if(_otherAsset != null && _otherAsset.mainAsset == null)
			{
				_otherAsset.Unload (false);
				_otherAsset = null;
			}
			Debug.Log ("Loading other asset at path " + otherAssetPath);
			if(_otherAsset == null)
			{
				_otherAsset = AssetBundle.CreateFromFile (otherAssetPath);
			}
			return _otherAsset;
		}
	}

	public ImageSongAsset LoadImageAsset(string songId)
	{
		return imageAsset.Load (songId, typeof(ImageSongAsset)) as ImageSongAsset;
	}

	public OtherSongAsset LoadOtherAsset(string songId)
	{
		return otherAsset.Load (songId, typeof(OtherSongAsset)) as OtherSongAsset;
	}

	public AudioClip LoadPreview(string songId)
	{
		// Preview clips live in the other bundle under the song id with "_pv" appended, so song
		// "abc" loads "abc_pv".
		return otherAsset.Load(songId + "_pv", typeof(AudioClip)) as AudioClip;
	}

	public void Unload()
	{
		imageAsset.Unload (false);
		otherAsset.Unload (false);
	}

}

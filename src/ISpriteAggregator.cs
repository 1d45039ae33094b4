/*
 * Declares how a sprite source gets packed: Aggregate receives three delegates to turn GUIDs into
 * paths, load assets and turn paths back into GUIDs. It then exposes source textures, frames, UVs
 * and a packed material, with any error returned through an out string.
 */
using UnityEngine;


/// <summary>
/// Takes a GUID and returns a path.
/// </summary>
public delegate string PathFromGUIDDelegate(string guid);
public delegate string GUIDFromPathDelegate(string path);
public delegate Object LoadAssetDelegate(string path, System.Type type);
public delegate string GetAssetPathDelegate(Object asset);

public interface ISpriteAggregator
{
		void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
		Texture2D[] SourceTextures { get;}
		CSpriteFrame[] SpriteFrames { get;}
		Material GetPackedMaterial(out string errString);
		CSpriteFrame DefaultFrame { get;}
		void SetUVs(Rect uvs);
		
		GameObject gameObject { get;}
		bool DoNotTrimImages{get;}
}

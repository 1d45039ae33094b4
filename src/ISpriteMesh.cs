/*
 * Declares a sprite's mesh data: vertices, UVs and an optional second UV set, with methods to
 * refresh vertices, UVs, colors and visibility.
 */
using UnityEngine;

public interface ISpriteMesh
{
		SpriteRoot sprite { get; set;}
		Texture texture { get;}
		Material material { get;}
		Vector3[] vertices { get;}
		Vector2[] uvs { get;}
		Vector2[] uvs2 { get;}
		bool UseUV2 { get; set;}
		

		void Init ();

		void UpdateVerts ();
		void UpdateUVs ();
		void UpdateColors (Color color);

		void Hide (bool tf);

		bool IsHidden ();
}

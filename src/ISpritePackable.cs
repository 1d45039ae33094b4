/*
 * Exposes animation states, anchor, color and the owning GameObject for sprite packing.
 */
using UnityEngine;

public interface ISpritePackable
{
	GameObject gameObject { get; }
	TextureAnim[] States { get; set; }
	SpriteRoot.ANCHOR_METHOD Anchor { get;}
	Color Color { get; set; }
	bool SupportsArbitraryAnimations { get;}


}

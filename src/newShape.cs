using UnityEngine;

/// <summary>
/// A drawn picture: its texture and material are its renderer's.
/// </summary>
public class newShape : newCharacter
{
	public override Texture texture {
		get { return renderer.material.mainTexture; }
		set { renderer.material.mainTexture = value; }
	}

	public override Material material {
		get { return renderer.material; }
		set { renderer.material = value; }
	}
}

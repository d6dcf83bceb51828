// Stand-in for Unity's textures: nothing is drawn here, so a texture is an empty placeholder.
namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
}

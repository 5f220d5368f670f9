/*
 * Builds small solid-colour textures for GUI backgrounds and caches each in a static field, so
 * each colour is created once and shared by every instance across scenes. Each public getter
 * passes its cached field to GetTexture and assigns the result back, which is what fills the cache
 * on the first call, since the parameter is passed by value.
 */
using UnityEngine;

public class TextureBuilder
{
	private const int BLOCK_WIDTH = 10;
	private const int BLOCK_HEIGHT = 10;
	
	private static Texture2D _solidBackgroundTexture;
	private static Texture2D _transparentBackgroundTexture;
	private static Texture2D _navigationBackgroundTexture;
	private static Texture2D _levelButtonBackgroundTexture = null;

	
	public TextureBuilder ()
	{
	}
	
	public Texture2D GetNavigationBackgroundTexture()
	{
		return _navigationBackgroundTexture = GetTexture(_navigationBackgroundTexture, .81f, .81f, .81f, .85f);
	}
	
	public Texture2D GetTransparentBackgroundTexture()
	{
		return _transparentBackgroundTexture = GetTexture(_transparentBackgroundTexture, 0f, 0f, 0f, .5f);
	}
	
	public Texture2D GetBackgroundTexture()
	{
		return _solidBackgroundTexture = GetTexture(_solidBackgroundTexture, .1f, .2f, .25f, 1f);
	}

	public Texture2D GetLevelBackgroundTexture()
	{
		return _levelButtonBackgroundTexture = GetTexture(_levelButtonBackgroundTexture, .98f, .98f, .97f, 1f);
	}
	
	public Texture2D GetTexture(Texture2D tex, float r, float g, float b, float a)
	{
		//only create a texture if it doesn't already exist 
		//the textures are static so can persist across scenes
		if (tex == null)
		{
	        // Every pixel holds the same colour, so a 10 by 10 block is stretched to fill any
	        // area.
	        tex = new Texture2D(BLOCK_WIDTH, BLOCK_HEIGHT); 
			
			CreateSolidTexture(tex, r, g, b, a);
		}
		
		return tex;
	}
	
	private void CreateSolidTexture(Texture2D tex, float r, float g, float b, float a)
	{
		var width = tex.width;
		var height = tex.height;
		
		var tempColour = new Color(r, g, b, a);
	    for (var x = 0; x < width; x++)
	    {
	        for (var  y = 0; y < height; y++)
	        {
	            tex.SetPixel(x, y, tempColour);
	        }
	    }
	
	    // Apply uploads the pixels set above to the GPU; without it the texture would not show the
	    // colour.
	    tex.Apply();
	}
}

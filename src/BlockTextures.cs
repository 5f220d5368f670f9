/*
 * Loads block textures for six colours from Resources in Start and returns a random texture of a
 * requested colour. It also builds plain single-colour background textures on first request and
 * caches them. All textures sit in static fields, so every instance shares them and each
 * background is created at most once per run. GetBlockTexture relies on Start having filled the
 * arrays first.
 */
using UnityEngine;
using System;
using System.Linq;
using System.IO;

public class BlockTextures : MonoBehaviour {

	#region private
	/// <summary>
	/// Each colour array holds every Texture2D under Blocks/&lt;Colour&gt; in Resources and is
	/// filled in Start.
	/// </summary>
	private static Texture2D [] _greenBlockTextures;
	private static Texture2D [] _orangeBlockTextures;
	private static Texture2D [] _purpleBlockTextures;
	private static Texture2D [] _redBlockTextures;
	private static Texture2D [] _yellowBlockTextures;
	private static Texture2D _solidBackgroundTexture;
	private static Texture2D _transparentBackgroundTexture;
	private static Texture2D _transparentGreenBackgroundTexture;
	#endregion
	#region monobehaviour
	private static Texture2D [] _cyanBlockTextures = null;
	/// <summary>
	/// Seeded from the clock's tick count when the class is first used; being static, all instances
	/// draw from one sequence.
	/// </summary>
	private static System.Random _randomizer = new System.Random((int)System.DateTime.Now.Ticks);
	private void Start()
	{
		
		
		_cyanBlockTextures = Resources.LoadAll<Texture2D>(Path.Combine("Blocks", "Cyan"));
		_greenBlockTextures = Resources.LoadAll<Texture2D>(Path.Combine("Blocks", "Green"));
		_orangeBlockTextures = Resources.LoadAll<Texture2D>(Path.Combine("Blocks", "Orange"));
		_purpleBlockTextures = Resources.LoadAll<Texture2D>(Path.Combine("Blocks", "Purple"));
		_redBlockTextures = Resources.LoadAll<Texture2D>(Path.Combine("Blocks", "Red"));
		_yellowBlockTextures = Resources.LoadAll<Texture2D>(Path.Combine("Blocks", "Yellow"));
		
	} 
	#endregion
	
	#region public
	/// <summary>
	/// 1 is red, 2 cyan, 3 green, 4 yellow, 5 orange and 6 purple; any other value returns null.
	/// Next's upper bound is exclusive, so a folder of 4 textures gives an index from 0 to 3.
	/// </summary>
	public Texture2D GetBlockTexture(int color)
	{
		// One Random serves every call, so calls made within the same tick still pick different
		// indexes.
			
		
		if( color == 1)
		{
			return _redBlockTextures.ElementAt(_randomizer.Next(0, _redBlockTextures.Length));
		}
		else if(color == 2)
		{
			return _cyanBlockTextures.ElementAt(_randomizer.Next(0, _cyanBlockTextures.Length));
		}
		else if(color == 3)
		{
			return _greenBlockTextures.ElementAt(_randomizer.Next(0, _greenBlockTextures.Length));
		}
		else if(color == 4)
		{
			return _yellowBlockTextures.ElementAt(_randomizer.Next(0, _yellowBlockTextures.Length));
		}
		else if(color == 5)
		{
			return _orangeBlockTextures.ElementAt(_randomizer.Next(0, _orangeBlockTextures.Length));
		}
		else if(color == 6)
		{
			return _purpleBlockTextures.ElementAt(_randomizer.Next(0, _purpleBlockTextures.Length));
		}
		
		return null;
	}
	
	public Texture2D GetTransparentGreenBackgroundTexture()
	{
		if(_transparentGreenBackgroundTexture == null)
		{
			_transparentGreenBackgroundTexture = new Texture2D(1,1);
			CreateSolidTexture(_transparentGreenBackgroundTexture, 0.2627451f, 0.29803923f, 0.19607843f, 0.75f);
		}
		
		return _transparentGreenBackgroundTexture;
	}
	
	/// <summary>
	/// x and y only matter on the first call, because the texture is cached; a later call with
	/// other sizes still gets the first size.
	/// </summary>
	public Texture2D GetTransparentBackgroundTexture(int x, int y)
	{
		if(_transparentBackgroundTexture == null)
		{
			_transparentBackgroundTexture = new Texture2D(x,y);
			CreateSolidTexture(_transparentBackgroundTexture, 0f, 0f, 0f, 0.2f);
		}
		
		return _transparentBackgroundTexture;
	}
	
	public Texture2D GetBackgroundTexture()
	{
		if(_solidBackgroundTexture == null)
		{
			_solidBackgroundTexture = new Texture2D(1,1);
			CreateSolidTexture(_solidBackgroundTexture, 0.1f, 0.2f, 0.25f, 1f);
		}
		
		return _solidBackgroundTexture;
	}
	#endregion
	
	#region private
	/// <summary>
	/// Writes the same colour into every pixel, width times height SetPixel calls (one for a 1x1
	/// texture), then Apply uploads the pixels so the texture can be drawn.
	/// </summary>
	private void CreateSolidTexture(Texture2D tex, float r, float g, float b, float a)
	{
		int x = tex.width;
		int y = tex.height;
		Color col = new Color(r, g, b, a);
        for (int i = 0; i < x; i++)
            for (int j = 0; j < y; j++)
                tex.SetPixel(i, j, col);
        tex.Apply(); 
	}
	#endregion
}

using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class TempleLocationBuilder
{
	public TempleLocationBuilder ()
	{
	}

	private IList<LevelLocation> _levelLocations;

    /// <summary>
    /// Builds the map once and caches it, so later calls return the same list even if a different
    /// frame is passed. Levels 1 to 20 are placed in four rows, with the last two levels on their
    /// own row.
    /// </summary>
    public IList<LevelLocation> Build(Rect frame)
    {
		if (_levelLocations == null)
		{
			var generatedLevelLocations = new List<LevelLocation>();
			
			var xOffset = 0;
			var x = 22f + frame.x;
			var y = 225f + frame.y;

			var levelIndex = 1;
			for (var i = 1; i <= 8; i++)
	        {
				generatedLevelLocations.Add(new LevelLocation(levelIndex, new Vector2(x, y)));
				levelIndex++;
				// Steps are 34 apart, so the first row sits at x = 22, 56, 90, 124. The extra gap
				// after level 4 puts level 5 at 124 + 34 + 64 = 222.
				x += 34 + xOffset;

				if (i == 4)
				{
					x += 64;
				}
	        }
			
			x = 55 + frame.x; //move to the x position of the 9th level
			y -= 53; 
			// From level 9 the spacing is 37. xOffset is never reset, so the 15 to 18 row also
			// uses 37.
			xOffset += 3;
			
			for (var i = 9; i <= 14; i++)
			{
				generatedLevelLocations.Add(new LevelLocation(levelIndex, new Vector2(x, y)));
				levelIndex++;
				x += 34 + xOffset;

				if (i == 11)
				{
					x += 55;
				}
			}
			
			x = 90 + frame.x; //move to the x position of the 15th level
			y -= 50; 
			
			for (var i = 15; i <= 18; i++)
			{
				generatedLevelLocations.Add(new LevelLocation(levelIndex, new Vector2(x, y)));
				levelIndex++;
				x += 34 + xOffset;

				if (i == 16)
				{
					x += 60;
				}
			}
			
			x = 129 + frame.x; //move to the x position of the 19th level
			y -= 50; 


			generatedLevelLocations.Add(new LevelLocation(levelIndex, new Vector2(x, y)));
			// Level 20 sits 93 to the right of level 19, with no loop spacing.
			x += 93; //move to the x position of the 20th level
			levelIndex++;

        	generatedLevelLocations.Add(new LevelLocation(levelIndex, new Vector2(x, y)));

			_levelLocations = generatedLevelLocations;
		}
		
        return _levelLocations;
    }


	public class LevelLocation
	{
		public LevelLocation(int levelNumber, Vector2 coord)
		{
			LevelNumber = levelNumber;
			Location = new Rect(coord.x, coord.y, 50, 50);
		}
		
		public int LevelNumber { get; private set; }
		public Rect Location { get; private set; }
	}
}

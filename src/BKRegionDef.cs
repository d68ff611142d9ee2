/*
 * A world map region definition read from JSON. It parses world coordinates, a name, an RGB
 * colour, a difficulty and a required cat count, and builds image names from its Code. Locations,
 * the kitten count and the star count are not stored. Each access recomputes them by scanning all
 * loaded definitions and keeping those whose Region is this region.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BKRegionDef : BFGameObjectDef
{
	public const string KRegionPositionKey
	= "world-coordinates";
	public const string KRegionNameKey
	= "name";
	public const string KRegionColorRedKey
	= "color-red";
	public const string KRegionColorGreenKey
	= "color-green";
	public const string KRegionColorBlueKey
	= "color-blue";
	public const string KRegionBackgroundFormat
	= "{0}_region_bg";
    public const string KRegionGlowFormat
	= "{0}_region_glow";
    public const string KOverlayFormat
	= "{0}_region_white";
    public const string KDetailsFormat
	= "{0}_region_icon";
	public const string KRegionDifficultyKey
	= "difficulty";
	public const string KRequiredCatsKey
	= "required-cats-count";
    
	public BKRegionDef(JSON dict) : base(dict) 
	{
		string coordinatesString = dict.ToString(KRegionPositionKey);
		coordinatesString = coordinatesString.Replace("{", string.Empty);
		coordinatesString = coordinatesString.Replace("}", string.Empty);
		string[] parsedCoordinates = coordinatesString.Split(new char[]{','});
		// Unlike location and node positions, world coordinates are used exactly as parsed, with
		// no offset, so "{120,80}" becomes (120, 80).
		PositionInWorldMap = new Vector2(int.Parse(parsedCoordinates[0]),
                                         int.Parse(parsedCoordinates[1]));
		Name = dict.ToString(KRegionNameKey);
        // Each channel is cast to byte, which keeps only the low 8 bits, so 300 would become 44.
        // Alpha is always 255.
        byte r = (byte)dict.ToInt(KRegionColorRedKey);
        byte g = (byte)dict.ToInt(KRegionColorGreenKey);
        byte b = (byte)dict.ToInt(KRegionColorBlueKey);
        Color = new Color32(r, g, b, 255);
		Difficulty = (uint)dict.ToInt(KRegionDifficultyKey);
		RequiredCats = (uint)dict.ToInt(KRequiredCatsKey);
	}

	public Vector2 PositionInWorldMap { get; private set; }
	public string Name { get; private set; }
	public Color32 Color { get; private set; }
	public uint Difficulty { get; private set; }
	public uint RequiredCats { get; private set; }

	public List<BKLocationDef> Locations
	{
		get
		{
			// A new list is built on every call, so callers may change it, but each call repeats
			// the full scan of location definitions.
			List<BKLocationDef> retVal = new List<BKLocationDef>();
			List<BKLocationDef> locations = AllDefinitions<BKLocationDef>();
			foreach(BKLocationDef loc in locations)
			{
                if(loc.Region == this)
				{
					retVal.Add(loc);
				}
			}
			return retVal;
		}
	}

	public bool ContainsLocation(BKLocationDef location)
	{
		// This rebuilds Locations, so every check costs a full scan.
		return Locations.Contains(location);
	}

	public string BackgroundImageName 
    {
		get {return string.Format(KRegionBackgroundFormat, Code);}
	}
	
	public string GlowImageName 
    {
		get {return string.Format(KRegionGlowFormat, Code);}
	}
    
	public string OverlayImageName 
    {
		get {return string.Format(KOverlayFormat, Code);}
	}
	
	public string DetailsImageName 
    {
		get {return string.Format(KDetailsFormat, Code);}
	}
    
	public uint NumberOfKittensInRegion
	{
		get
		{
			uint counter = 0;
			List<BKKittenDef> defs = AllDefinitions<BKKittenDef>();
            foreach(BKKittenDef def in defs)
			{
				if(def.Region == this) counter++;
			}
			return counter;
		}
	}

	public uint NumberOfStarsInRegion
	{
		get
		{
			// Each location counts for three stars, so a region with 6 locations has 18.
			return (uint)(Locations.Count * 3);
		}
	}
    
    public override string ToString ()
	{
		return string.Format("[BKRegionDef: PositionInWorldMap={0}, Name={1}, Color={2}, Difficulty={3}, RequiredCats={4}]", 
		                     PositionInWorldMap, Name, Color, Difficulty, RequiredCats);
	}
}

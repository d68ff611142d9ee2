/*
 * A map node definition read from JSON. It parses a "{x,y}" position string with the same offsets
 * as BKLocationDef and resolves its region by code.
 */
using System;
using UnityEngine;

public class BKNodeDef : BFGameObjectDef
{
	public const string KNodeCoordinatesKey = "position";
	public const string KNodeRegionCodeKey = "region-code";

	public BKNodeDef(JSON dict) : base(dict) 
	{
		string coordinatesString = dict.ToString(KNodeCoordinatesKey);
		coordinatesString = coordinatesString.Replace("{", string.Empty);
		coordinatesString = coordinatesString.Replace("}", string.Empty);
		string[] parsedCoordinates = coordinatesString.Split(new char[]{','});
		// Example: "{272,185}" gives (0, 0). Parsing throws if either part is missing or not an
		// integer.
		Position = new Vector2((float)(int.Parse(parsedCoordinates[0]) - 240 - 32), 
		                       (float)(int.Parse(parsedCoordinates[1]) - 160 - 25));

        uint regionCode = (uint)dict.ToInt(KNodeRegionCodeKey);
        Region = DefinitionWithCode<BKRegionDef>(regionCode);
	}
    
    public BKRegionDef Region { get; private set; }
	public Vector2 Position { get; private set; }
	
	public string ImageName 
	{
		// Every node returns the same image name, whatever its region.
		get{return "1_node";}
	}

	public override string ToString ()
	{
		return string.Format ("[BKNodeDef: Region={0}, Position={1}]", Region, Position);
	}
}

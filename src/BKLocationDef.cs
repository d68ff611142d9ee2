/*
 * A battle location definition. It resolves its region by code and parses a "{x,y}" string into an
 * offset Vector2. From location codes it derives a background image name and a 1-based position
 * within its region, which assumes each region's locations have consecutive codes.
 */
using System;
using UnityEngine;

public class BKLocationDef : BFGameObjectDef
{
    public const string KBGImageNameFormat          = "{0}_region_battle_bg_{1}";
    
    public const string KLocationRegionCodeKey           = "region_code";
    public const string KLocationPositionInRegionKey     = "position-in-region";
    
    public BKLocationDef(JSON dict) : base(dict)
    {
        uint regionCode = (uint)dict.ToInt(KLocationRegionCodeKey);
        Region = DefinitionWithCode<BKRegionDef>(regionCode);
        
        string positionString = dict.ToString(KLocationPositionInRegionKey);
        positionString = positionString.Replace("{", string.Empty);
        positionString = positionString.Replace("}", string.Empty);
        string[] parsedPosition = positionString.Split(new char[]{','});        
        // Example: "{300,200}" loses its braces, splits into 300 and 200, and becomes (300-272,
        // 200-185) = (28, 15). A missing comma or a non-integer part makes parsing throw.
        PositionInRegion = new Vector2((float)(int.Parse(parsedPosition[0]) - 240 - 32), 
                                       (float)(int.Parse(parsedPosition[1]) - 160 - 25));
    }
    
    public BKRegionDef Region { get; private set; }
    public Vector2 PositionInRegion { get; private set; }

    public string BackgroundImageName
    {
        get
        {
            uint previousLocationCode = 1;
            if(Region.Code > 1)
            {
                // Walks codes downward to find the last location of an earlier region; the code
                // after it is this region's first. For a region 2 starting at 7, location 9 checks
                // 9, 8, 7, then 6 in region 1, giving 7.
                for(uint code = Code; code > 1; --code)
                {
                    BKLocationDef location = DefinitionWithCode<BKLocationDef>(code);
                    if(location.Region.Code < Region.Code) 
                    {
                        previousLocationCode = code + 1;
                        break;
                    }
                }
            }
            // Offsets 0 to 3 from the region's first location use image group 1, and later ones
            // use group 2. Location 9 above has offset 2, giving "2_region_battle_bg_1".
            uint group = (uint)(Code - previousLocationCode < 4 ? 1 : 2);
            return string.Format(KBGImageNameFormat, Region.Code, group);
        }
    }

    public int RelativePosition
    {
        get
        {
            int previousLocationCode = (int)Code;
            foreach(BKLocationDef location in Region.Locations)
            {
                if(location.Code < previousLocationCode)
                {
                    previousLocationCode = (int)location.Code;
                }
            }
            // The smallest code in the region, starting from this one, is the base: a minimum of 7
            // and a Code of 9 give position 3.
            return 1 + (int)Code - previousLocationCode;
        }
    }

    public override string ToString()
    {
        return string.Format("[BKLocationDef: Region={0}, PositionInRegion={1}]",
                             Region, PositionInRegion);
    }
}

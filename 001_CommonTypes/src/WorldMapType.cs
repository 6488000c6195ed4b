/*
 * One map definition filled by WorldMapTypes: world ID, map and tile map names, tile size, village
 * density and starting county IDs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using CommonTypes.Properties;

namespace CommonTypes
{
	[XmlRootAttribute( "WorldMapType" )]
	public class WorldMapType
	{
		public int worldID;
		public int tileMapWidth;
		public int tileMapHeight;
		public int villageDensity;
		public string mapName = "";
		public string tmapName = "";
		public List<int> startingCounties = new List<int>();
	}
}

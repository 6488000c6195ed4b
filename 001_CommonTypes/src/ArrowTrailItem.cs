/*
 * One segment of an arrow's trail: position, height, graphic, tilt and visibility.
 */
using System.Drawing;

using CommonTypes;


namespace CommonTypes
{
	public class ArrowTrailItem
	{
		public PointF pos;
		public int height;
		public bool visible = true;
		public int gfx;
		public int tilt;
	}
}

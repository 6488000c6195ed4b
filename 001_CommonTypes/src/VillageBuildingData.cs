using System;
using System.Drawing;

namespace CommonTypes
{
    /// <summary>
    /// Serializable so instances can be passed whole; uses RPCPoint offsets where
    /// VillageBuildingData below uses System.Drawing.Point, with the same fields and defaults.
    /// </summary>
    [Serializable]
    public class VillageBuildingDataNew
    {
        public string	baseGfxFile = "";		//	Filename for the building base
        /// <summary>
        /// -1 leaves the texture ID unassigned until one is set.
        /// </summary>
        public int     baseGfxTexID = -1;
        /// <summary>
        /// (-1, -1) is the default until an offset is given.
        /// </summary>
        public RPCPoint baseOffset = new RPCPoint(-1, -1);
        public int 		size;					//	Square size of the base
        public string 	shadowGfxFile = "";		//	Shadow
        public int     shadowGfxTexID = -1;
        public RPCPoint shadowOffset = new RPCPoint(-1, -1);
		public bool 	unique;					//	False = multiples allowed on map
		public int     baseGfxID;              //	Base image ID
		public int     shadowGfxID;			//	Shadow image ID
		
		//	Open building stuff
		public bool 	hasOpen;				//	True if building has an open state
		/// <summary>
		/// The open-state fields below are read as meaningful only when hasOpen is true.
		/// </summary>
		public string 	baseOpenGfxFile = "";	//	base image
		public int     baseOpenGfxTexID = -1;
		public RPCPoint baseOpenOffset = new RPCPoint(-1, -1);
		public string 	shadowOpenGfxFile = "";	//	shadow
		public int     shadowOpenGfxTexID = -1;
		public RPCPoint shadowOpenOffset = new RPCPoint(-1, -1);
		public int     baseOpenGfxID;			
		public int     shadowOpenGfxID;		
		
		//	Animated building stuff
		public bool	hasAnim;				//	True if bulding has an animation
		/// <summary>
		/// Only has an effect when hasOpen is also true.
		/// </summary>
		public bool	animOnOpenOnly;			//	Show the anim only when Open (animation will wait until current anim is finished if it's turned off while running)
		public string animGfxFile = "";		//	image file for the animation
		public int     animGfxTexID = -1;
        /// <summary>
        /// Defaults of stride 1 and count 1 give a single frame, so an unset animation still has a
        /// valid frame range.
        /// </summary>
        public int     animStride = 1;
		public int     animCount = 1;
		/// <summary>
		/// At the default 25 ms per frame a 20-frame animation runs for half a second.
		/// </summary>
		public int     animRate = 25;		//	Milliseconds per frame
        /// <summary>
        /// Defaults to (-1000, -1000) rather than (-1, -1) like the other offsets.
        /// </summary>
        public RPCPoint animOffset = new RPCPoint(-1000, -1000);
		public int		animGfxID;
		/// <summary>
		/// Left null by the constructor; check for null before reading.
		/// </summary>
		public short[]	animArray;

        public VillageBuildingDataNew()
        {
        }
	}

    /// <summary>
    /// Same layout and defaults as VillageBuildingDataNew but with System.Drawing.Point offsets;
    /// keep the two in step when adding fields.
    /// </summary>
    [Serializable]
    public class VillageBuildingData
    {
        public string baseGfxFile = "";		//	Filename for the building base
        public int baseGfxTexID = -1;
        public Point baseOffset = new Point(-1, -1);
        public int size;					//	Square size of the base
        public string shadowGfxFile = "";		//	Shadow
        public int shadowGfxTexID = -1;
        public Point shadowOffset = new Point(-1, -1);
        public bool unique;					//	False = multiples allowed on map
        public int baseGfxID;              //	Base image ID
        public int shadowGfxID;			//	Shadow image ID

        //	Open building stuff
        public bool hasOpen;				//	True if building has an open state
        public string baseOpenGfxFile = "";	//	base image
        public int baseOpenGfxTexID = -1;
        public Point baseOpenOffset = new Point(-1, -1);
        public string shadowOpenGfxFile = "";	//	shadow
        public int shadowOpenGfxTexID = -1;
        public Point shadowOpenOffset = new Point(-1, -1);
        public int baseOpenGfxID;
        public int shadowOpenGfxID;

        //	Animated building stuff
        public bool hasAnim;				//	True if bulding has an animation
        public bool animOnOpenOnly;			//	Show the anim only when Open (animation will wait until current anim is finished if it's turned off while running)
        public string animGfxFile = "";		//	image file for the animation
        public int animGfxTexID = -1;
        public int animStride = 1;
        public int animCount = 1;
        public int animRate = 25;		//	Milliseconds per frame
        public Point animOffset = new Point(-1000, -1000);
        public int animGfxID;
        public short[] animArray;

        public VillageBuildingData()
        {
        }
    }
}

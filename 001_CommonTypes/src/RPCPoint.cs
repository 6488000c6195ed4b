using System;

namespace CommonTypes
{
    /// <summary>
    /// Point that can be passed in RPC calls.
    /// </summary>
    [Serializable]
    public struct RPCPoint
    {
        /// <summary>
        /// As a struct, an unset RPCPoint, including an array element, is (0, 0).
        /// </summary>
        public int X; //horizontal location of the pixel
        public int Y; //vertical location of the pixel

        /// <summary>
        /// The constructor for our RPCPoint struct
        /// </summary>
        /// <param name="x">Horizontal location of the pixel</param>
        /// <param name="y">Vertical location of the pixel</param>
        public RPCPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Cast to the RPCPoint class that we've defined (did so for the purposes of utilizing RPC'S)
        /// Part of implicit casting between RPCPoints and Points in C#.
        /// </summary>
        /// <param name="b">Input Point</param>
        /// <returns>Input Point in a RPCPoint class</returns>
        public static implicit operator RPCPoint(System.Drawing.Point b)
        {
            // Both types hold int coordinates, so this conversion loses nothing and never throws.
            return new RPCPoint(b.X, b.Y);
        }

        /// <summary>
        /// Cast to the Point class of the System.Drawing namespace.
        /// Part of the implicit casting between RPCPoints and Points in C#.
        /// </summary>
        /// <param name="b">Input RPCPoint</param>
        /// <returns>Input RPCPoint in a Point class</returns>
        public static implicit operator System.Drawing.Point(RPCPoint b)
        {
            // Equally lossless, so a round trip through either type keeps X and Y unchanged, e.g.
            // (12, -3) stays (12, -3).
            return new System.Drawing.Point(b.X, b.Y);
        }
    }
}

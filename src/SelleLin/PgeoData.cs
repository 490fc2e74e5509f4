namespace SelleLin
{
    #region ----< PgeoData Class >----

    /// <summary>
    /// Contains point and line calculations.
    /// </summary>
    public class PgeoData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PgeoData() { }

            /// <summary>
        /// stores x,y coordinates
        /// </summary>
        public class XYpnt
        {
            public double dist;
            public double Y;
            public void Copy(XYpnt pnt)
            {
                dist = pnt.dist;
                Y = pnt.Y;
                uom = pnt.uom;
            }
            public clsUOM.E_UOM uom = clsUOM.E_UOM.micron;
        }

        /// <summary>
        /// line formula y = m*x + b -> dist = (Y - b)/m
        /// </summary>
        public class Line
        {
            /// <summary>
            /// Load slope and offset from two points
            /// </summary>
            /// <param name="pnt1"></param>
            /// <param name="pnt2"></param>
            public void XYload(XYpnt pnt1, XYpnt pnt2)
            {
                // For example, (0,2) and (4,10) give slope 2. Equal dist values give an infinite
                // or NaN slope, since double division does not throw.
                Mslope = (pnt2.Y - pnt1.Y) / (pnt2.dist - pnt1.dist);
                // Offset is the Y value at dist 0; the points above give 2.
                Boffset = pnt1.Y - Mslope * pnt1.dist;
            }
            /// <summary>
            /// Linear calc of the distance for a Y value
            /// </summary>
            /// <param name="Y"></param>
            /// <returns></returns>
            public XYpnt DistCalc(double Y)   
            {
                XYpnt rtrn = new XYpnt();
                rtrn.Y = Y;
                // The result takes the line's unit, which XYload leaves unchanged from the points.
                rtrn.uom = uom;
                // Inverse of Ycalc: slope 2 and offset 2 map Y 6 to dist 2. A zero slope,
                // including the default, yields infinity or NaN.
                rtrn.dist = (Y - Boffset) / Mslope;
                return rtrn;
            }
            public XYpnt Ycalc(double dist)
            {
                XYpnt rtrn = new XYpnt();
                rtrn.dist = dist;
                rtrn.uom = uom;
                rtrn.Y = Mslope * dist + Boffset;
                return rtrn;
            }
            public double Mslope = 0;
            public double Boffset = 0;
            public clsUOM.E_UOM uom = clsUOM.E_UOM.micron;
        }
    }
    #endregion
}

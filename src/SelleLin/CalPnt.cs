/*
 * Groups a distance with a signal value and an unsigned snr reading.
 */
namespace SelleLin
{
    public struct CalPnt
    {
        public clsUOM.DistUOM Distance;
        public double signal;
        public uint snr;
    }
}

/*
 * Declares the handler signature that takes a sender and DMSeventArgs.
 */
namespace SelleLin
{
    public delegate void DMSeventHandler(object sender, DMSeventArgs e);
}

/*
 * Defines five states: none, off, start, run and stop.
 */
namespace CyriVel
{
    public enum E_FuncState { none, off, start, run, stop }
}

// Stand-in for the bench hardware CyriVel talks to: a console program that listens on 127.0.0.1 TCP ports,
// one simulated device per port (the FTDI/Bluetooth/VISA stand-ins in stubs/Vendor reach them over TCP).
//
//   mono DeviceSim.exe kind=port[,option...] ...      e.g.  mono DeviceSim.exe dms=5001 dms=0,packet,dist=2500 neat=0
//
// port 0 means any free port. On start it prints one line per device, "kind port" (the bound port), in argument
// order, and flushes stdout; then it runs until it is killed. It does not read stdin (so it runs the same with no
// stdin, as under CI). A bad argument prints a message to stderr and exits with code 2.
//
// Kinds and their options (see Bench.Kinds):
//   dms      the Welralor DMS distance sensor (DmsSensor.cs)
//         packet     packet (binary) protocol; otherwise the CLI (text line) protocol
//         bt         behind a CMS Bluetooth module (bDMS): packet protocol, and "/Pbtb" answered; "/Pbtbrst" starts
//                    the module's bootloader
//         rc         an RC model (signal rises with distance) instead of the D near/far model
//         hw=v2|v3|dx  the hardware generation (default v2), which picks the bootloader the host's firmware update
//                    meets: v2 "~" after the ping "/1" (and the serial-config menu), v3 and dx "/reboot" (DmsBoot.cs)
//         fw=2.615|2.665  an old firmware that speaks only its text menu (DmsOldMenu.cs)
//         dist=N     the bench's simulated target distance in microns (shared by all devices; default 1000)
//         sn=N       serial number 1..32767 (default 1001, 1002, ... in start order)
//         bps=N      the sensor's bit rate at power-on (default 19200 packet, 1000000 CLI); it paces streaming
//   neat     the NEAT motion stage (StageNeat.cs)
//   air      the AIR motion stage (StageAir.cs)
//   newport  the NEWPORT motion stage, an SMC100 controller (StageNewport.cs)
//         homed      (newport) start referenced rather than not referenced
//         speed=N    (all stages) mm/s, default 10; a move takes at most 1 s. The stages move the bench target: its
//                    distance is the stage position (0 = home, at the sensor), see StageAxis.cs
//   k2700    the Keithley 2700 DMM with its 7700 card (DmmK2700.cs)
//         term=cr|lf|crlf|lfcr  reply terminator (default crlf);  nocard  no card in slot 1;  noise=V  reading noise
//   ds1102e  the Rigol DS1102E oscilloscope (ScopeDS1102E.cs, ScopeRigol.cs)
//   ds2072   the Rigol DS2072 oscilloscope (ScopeDS2072.cs, ScopeRigol.cs)
//   dg1022   the Rigol DG1022 signal generator (GenDG1022.cs): its power-on state
//         on  output on;  func=sin|squ|ramp|puls|nois|dc;  freq=Hz;  vpp=V;  offs=V
//                    The generator's output is wired to both scopes' CH1 and the DMM (Instruments.cs).
//
// Tests can start the same devices in their own process: Bench.Start("dms=0,packet") returns the bound port, and
// Bench.Device(port) the device (e.g. a DmsSensor, with the Firmware image a bootloader received).
// A dms sensor reports on stderr the firmware images and serial configs the host writes to it.
using System;
using System.Threading;

namespace DeviceSim
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: DeviceSim.exe kind=port[,option...] ...   kinds: " + string.Join(", ", Bench.Kinds));
                return 2;
            }
            foreach (string arg in args)
            {
                try
                {
                    int port = Bench.Start(arg);
                    Console.Out.WriteLine(DeviceSpec.Parse(arg).Kind + " " + port);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("DeviceSim: " + arg + ": " + e.Message);
                    Bench.StopAll();
                    return 2;
                }
            }
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
